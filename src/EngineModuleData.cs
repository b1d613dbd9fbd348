/*
 * Per-unit engine state that stores no units, so deploy requests only log an error.
 */
using UnityEngine;


public class EngineModuleData : ModuleData
{
	public EngineModuleData(Unit parent) : base(parent)
	{
	}

	public override void deployUnit(int storedUnitID)
	{
		Debug.LogError("This module cannot deploy units");
	}

}

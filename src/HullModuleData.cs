/*
 * Per-unit hull state; deploy requests only log an error.
 */
using UnityEngine;

public class HullModuleData : ModuleData
{
	public HullModuleData(Unit parent) : base(parent)
	{
	}

	public override void deployUnit(int storedUnitID)
	{
		Debug.LogError("This module cannot deploy units");
	}
}

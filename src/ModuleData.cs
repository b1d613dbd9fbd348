/*
 * Base per-unit module state tied to its parent unit, with a fresh ID from Util.freshId.
 */
using UnityEngine;

public abstract class ModuleData
{
	protected float health;
	protected Unit parent;
	private int id;

	public ModuleData(Unit parent)
	{
		this.parent = parent;
		this.id = Util.freshId();
	}

	public abstract void deployUnit(int storedUnitID);

	public int getID()
	{
		return id;
	}


}

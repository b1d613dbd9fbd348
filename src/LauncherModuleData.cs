/*
 * Per-unit launcher state: a list of stored units ready to launch, each told its store when added.
 * tryToFire takes the first stored unit of the wanted class, issues deploy, target and move
 * requests for it and drops it from the list. deployUnit later finds a stored unit by ID and
 * deploys it.
 */
using System.Collections.Generic;
using UnityEngine;

public class LauncherModuleData : ModuleData
{
	private List<StoredUnit> readyToLaunch;

	public LauncherModuleData(Unit parent) : base(parent)
	{
		this.readyToLaunch = new List<StoredUnit>();
	}

	public void addReadyToLaunch(StoredUnit unit)
	{
		this.readyToLaunch.Add(unit);
		unit.setStore(this);
	}

	public int getNumberReadyToLaunch(Class launchedClass)
	{
		int num = 0;
		foreach(StoredUnit unit in this.readyToLaunch)
		{
			if(unit.getClass() == launchedClass)
				num++;
		}
		return num;
	}

	public bool tryToFire(Class missileClass, DeployedUnit target)
	{
		bool success = false;
		StoredUnit toRemove = null;
		foreach(StoredUnit unit in this.readyToLaunch)
		{
			if(unit.getClass() == missileClass)
			{
				Requests.deployUnit(parent.getID(), getID(), unit.getID());
				Requests.changeTarget(unit.getID(), target.getID());
				Requests.moveTowardsTarget(unit.getID(), target.getID());
				toRemove = unit;
				success = true;
				break;
			}
		}
		// Removal waits until after the loop because changing a list inside its own foreach
		// throws.
		if(success)
			this.readyToLaunch.Remove(toRemove);

		return success;
	}

	public override void deployUnit(int storedUnitID)
	{
		foreach(StoredUnit unit in readyToLaunch)
		{
			if(unit.getID() == storedUnitID)
			{
				unit.deploy();
				return;
			}
		}
		Debug.LogError("This module doesn't contain any stored unit with this id");
	}

}

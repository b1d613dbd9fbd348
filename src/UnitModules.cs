/*
 * Holds a unit's modules, each paired with the ModuleData that module.getData returned for this
 * unit, and answers queries by scanning that list in order. canFire totals ready missiles over all
 * launcher data. tryToFire stops at the first launcher that fires. addReadyToLaunch uses the first
 * LauncherModule. Each engine getter reads the first EngineModule and returns 0 when there is
 * none.
 */
using System.Collections.Generic;
using UnityEngine;

public class UnitModules
{

  private Unit parent;
  private List<Tuple<Module, ModuleData>> modules;

  public UnitModules (Unit parent)
  {
    this.parent = parent;
    this.modules = new List<Tuple<Module, ModuleData>> ();
    foreach (Module module in parent.getClass().getModules()) {
      modules.Add (new Tuple<Module, ModuleData> (module, module.getData (parent)));
    }
  }

  public void addReadyToLaunch (StoredUnit stored)
  {
    foreach (Tuple<Module, ModuleData> tp in modules) {
      // Only the first launcher module receives the unit; if there is no launcher, the unit is not
      // stored anywhere.
      if (tp._1 is LauncherModule) {
        ((LauncherModuleData)tp._2).addReadyToLaunch (stored);
        return;
      }
    }
  }

  public bool canFire (Class missileClass, int number)
  {
    int count = 0;
    foreach (Tuple<Module, ModuleData> tp in modules) {
      if (tp._2 is LauncherModuleData) {
        LauncherModuleData launcherModuleData = (LauncherModuleData)tp._2;
        count += launcherModuleData.getNumberReadyToLaunch (missileClass);
      }
    }
    // The count is summed across launchers. For example, two launchers with 2 and 3 ready give 5,
    // so a request for 4 passes even though no single launcher has 4.
    return count >= number;
  }

  public bool tryToFire (Class missileClass, DeployedUnit target)
  {
    foreach (Tuple<Module, ModuleData> tp in modules) {
      if (tp._2 is LauncherModuleData) {
        LauncherModuleData launcherModuleData = (LauncherModuleData)tp._2;
        // The loop stops at the first launcher that succeeds, so one call fires from at most one
        // launcher.
        if (launcherModuleData.tryToFire (missileClass, target)) {
          return true;
        }
      }
    }

    return false;
  }

  public void deployUnit (int moduleDataID, int storedUnitID)
  {
    foreach (Tuple<Module, ModuleData> tp in this.modules) {
      // The lookup uses the data's id, not the module's. An unknown id only logs an error.
      if (tp._2.getID () == moduleDataID) {
        tp._2.deployUnit (storedUnitID);
        return;
      }
    }

    Debug.LogError ("This unit doesn't contain any module with this id");
  }

  // always ask EngineModule getter methods offered by this class,
  // not to ask the Module directly
  public float getMaxSpeed ()
  {
    // Only the first engine counts; any later EngineModule is ignored.
    foreach (Tuple<Module, ModuleData> tp in this.modules) {
      if (tp._1 is EngineModule)
        return ((EngineModule)tp._1).getMaxSpeed ();
    }

    return 0;
  }

  public float getAcceleration ()
  {
    foreach (Tuple<Module, ModuleData> tp in this.modules) {
      if (tp._1 is EngineModule)
        return ((EngineModule)tp._1).getAcceleration ();
    }

    return 0;
  }

  public float getAngularSpeed ()
  {
    foreach (Tuple<Module, ModuleData> tp in this.modules) {
      if (tp._1 is EngineModule)
        return ((EngineModule)tp._1).getAngularSpeed ();
    }

    return 0;
  }
}

/// <summary>
/// A unit carried inside another unit. deploy walks up the parent chain through stored units until
/// it reaches a deployed one. It then spawns a DeployedUnit at that carrier's position, keeping
/// this unit's id and modules, and registers it with GameController.
/// </summary>
public class StoredUnit : Unit
{

  private Unit parent;
  private ModuleData store;

  public StoredUnit (Class unitClass, Unit parent) : base (unitClass)
  {
    this.parent = parent;
  }

  public void setStore (ModuleData store)
  {
    this.store = store;
  }

  public DeployedUnit deploy ()
  {
    StoredUnit currentUnit = this;
    bool found = false;
    Vertex position = null;
    while (!found) {
      if (currentUnit.parent is DeployedUnit) {
        position = ((DeployedUnit)currentUnit.parent).getPosition ();
        found = true;
      } else {
        currentUnit = ((StoredUnit)currentUnit.parent);
      }
    }
    DeployedUnit spawn = new DeployedUnit (this, position);
    GameController.addDeployedUnit (spawn);
    return spawn;
  }
}

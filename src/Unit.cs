/// <summary>
/// Base class for units, each with a class, an id and a UnitModules. A new unit gets a fresh id and
/// modules built from its class. The copy constructor keeps the old id and reuses the same
/// UnitModules object, so a stored unit that deploys keeps its identity and module state.
/// </summary>
public abstract class Unit
{

  protected int id;
  protected Class unitClass;
  protected UnitModules modules;

  public Unit (Class unitClass)
  {
    this.unitClass = unitClass;
    this.id = Util.freshId ();
    this.modules = new UnitModules (this);
  }

  public Unit (Unit oldUnit)
  {
    this.unitClass = oldUnit.getClass ();
    this.id = oldUnit.getID ();
    this.modules = oldUnit.modules;
  }

  public int getID ()
  {
    return id;
  }

  public Class getClass ()
  {
    return unitClass;
  }

  public Country getOwner ()
  {
    return unitClass.getCountry ();
  }

  public void addReadyToLaunch (StoredUnit stored)
  {
    this.modules.addReadyToLaunch (stored);
  }
}

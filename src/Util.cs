/// <summary>
/// One counter for units and module data, so two processes that build the same world in the same
/// order give the same ids.
/// </summary>
public abstract class Util
{
  private static int lastId = 0;

  public static int freshId ()
  {
    return ++lastId;
  }
}

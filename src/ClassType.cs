/// <summary>
/// Two kinds of class, Ship and Missile, with no explicit numbers.
/// </summary>
public enum ClassType
{
  Ship,
  Missile
}

/// <summary>
/// Three relation values, Player, Ennemy and Unknown, numbered from 0.
/// </summary>
public enum Relation
{
  Player,
  Ennemy,
  Unknown
}

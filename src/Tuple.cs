/// <summary>
/// A pair whose two read-only fields are set once in the constructor.
/// </summary>
public class Tuple<A, B>
{
  public readonly A _1;
  public readonly B _2;

  public Tuple (A first, B second)
  {
    _1 = first;
    _2 = second;
  }
}

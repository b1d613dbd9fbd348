using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Keeps one element per Equals class, in insertion order. Lookups go through GetHashCode.
/// </summary>
public class Set<T> : IEnumerable<T>
{
  private Dictionary<T, T> elements = new Dictionary<T, T> ();
  private List<T> order = new List<T> ();

  public void add (T element)
  {
    getUnique (element);
  }

  /// <summary>
  /// Returns the element already held that equals the given one, else adds the given one and
  /// returns it.
  /// </summary>
  public T getUnique (T element)
  {
    T held;
    if (elements.TryGetValue (element, out held)) {
      return held;
    }
    elements.Add (element, element);
    order.Add (element);
    return element;
  }

  public List<T> toList ()
  {
    return new List<T> (order);
  }

  public IEnumerator<T> GetEnumerator ()
  {
    return order.GetEnumerator ();
  }

  IEnumerator IEnumerable.GetEnumerator ()
  {
    return GetEnumerator ();
  }
}

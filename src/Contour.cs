using System.Collections.Generic;

/// <summary>
/// A closed ring of points: the last point joins back to the first one.
/// </summary>
public class Contour
{
  private List<GameVertex> vertices;

  public Contour (List<GameVertex> vertices)
  {
    this.vertices = vertices;
  }

  public List<GameVertex> getVertices ()
  {
    return new List<GameVertex> (vertices);
  }
}

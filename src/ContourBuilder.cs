/*
 * Collects game vertices in order; build snapshots them into a new Contour, so later adds leave
 * built contours unchanged.
 */
using System.Collections.Generic;

public class ContourBuilder
{
  private List<GameVertex> vertices = new List<GameVertex> ();

  public void addVertex (GameVertex v)
  {
    vertices.Add (v);
  }

  public int count ()
  {
    return vertices.Count;
  }

  public GameVertex pointAt (int index)
  {
    return vertices[index];
  }

  public Contour build ()
  {
    return new Contour (new List<GameVertex> (vertices));
  }
}

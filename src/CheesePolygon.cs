using System.Collections.Generic;
using Clipper2Lib;

/// <summary>
/// One outer ring with its holes, in Clipper integer units (game coordinate x 100).
/// </summary>
public class CheesePolygon
{
  private Path64 outer;
  private List<Path64> holes;

  public CheesePolygon (Path64 outer, List<Path64> holes)
  {
    this.outer = outer;
    this.holes = holes;
  }

  public TriangleNet.Geometry.Polygon toNetPoly ()
  {
    TriangleNet.Geometry.Polygon poly = new TriangleNet.Geometry.Polygon ();
    poly.Add (toNetRing (outer), false);
    foreach (Path64 hole in holes) {
      poly.Add (toNetRing (hole), true);
    }
    return poly;
  }

  private static List<TriangleNet.Geometry.Vertex> toNetRing (Path64 path)
  {
    return path.ConvertAll (p => new TriangleNet.Geometry.Vertex (p.X, p.Y));
  }
}

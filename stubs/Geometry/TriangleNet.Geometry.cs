// Stand-in for the TriangleNet library (geometry types), handing the triangulation to NetTopologySuite.
using System.Collections.Generic;
using TriangleNet.Meshing;

namespace TriangleNet.Geometry
{
  public class Vertex
  {
    public double X { get; private set; }
    public double Y { get; private set; }

    public Vertex (double x, double y)
    {
      X = x;
      Y = y;
    }
  }

  // Rings are given open (the last point is not the first again); holes are marked as holes.
  public class Polygon
  {
    private List<List<Vertex>> rings = new List<List<Vertex>> ();
    private List<bool> holes = new List<bool> ();

    public void Add (List<Vertex> ring, bool hole)
    {
      rings.Add (ring);
      holes.Add (hole);
    }

    public int Count { get { return rings.Count; } }

    public List<Vertex> GetRing (int index)
    {
      return rings[index];
    }

    public bool IsHole (int index)
    {
      return holes[index];
    }
  }

  public static class ExtensionMethods
  {
    public static IMesh Triangulate (this Polygon polygon, QualityOptions options)
    {
      return new TriangleMesh (polygon, options);
    }
  }
}

// Stand-in for the TriangleNet library (meshing), handing the triangulation to NetTopologySuite.
// QualityOptions.MinimumAngle is accepted but NOT enforced; only MaximumArea is.
using System;
using System.Collections.Generic;
using NetTopologySuite.Geometries;
using NetTopologySuite.Triangulate.Polygon;
using TriangleNet.Geometry;

namespace TriangleNet.Meshing
{
  public class QualityOptions
  {
    // 0 or less: no limit.
    public double MaximumArea { get; set; }
    public double MinimumAngle { get; set; }
  }

  public interface IMesh
  {
    ICollection<TriangleNet.Topology.Triangle> Triangles { get; }
  }

  // Constrained Delaunay triangulation of the polygon's own vertices, then, while a triangle is
  // larger than MaximumArea, its centroid is inserted and Lawson flips restore the Delaunay
  // property on interior edges. Boundary edges (one triangle only) are never split nor flipped,
  // so no point is ever added on the boundary.
  public class TriangleMesh : IMesh
  {
    private List<Vertex> points = new List<Vertex> ();
    private List<int[]> tris = new List<int[]> ();
    private Dictionary<(int, int), int> edges = new Dictionary<(int, int), int> ();

    public ICollection<TriangleNet.Topology.Triangle> Triangles { get; private set; }

    public TriangleMesh (TriangleNet.Geometry.Polygon polygon, QualityOptions options)
    {
      Dictionary<(double, double), int> index = new Dictionary<(double, double), int> ();
      NetTopologySuite.Geometries.Geometry result = ConstrainedDelaunayTriangulator.Triangulate (toGeometry (polygon));
      for (int i = 0; i < result.NumGeometries; i++) {
        Coordinate[] c = result.GetGeometryN (i).Coordinates;
        int[] t = new int[3];
        for (int k = 0; k < 3; k++) {
          if (!index.TryGetValue ((c[k].X, c[k].Y), out t[k])) {
            t[k] = points.Count;
            index[(c[k].X, c[k].Y)] = t[k];
            points.Add (new Vertex (c[k].X, c[k].Y));
          }
        }
        if (orient (t[0], t[1], t[2]) < 0) {
          t = new int[] { t[0], t[2], t[1] };
        }
        tris.Add (null);
        setTriangle (tris.Count - 1, t);
      }
      if (options != null && options.MaximumArea > 0) {
        refine (options.MaximumArea);
      }
      List<TriangleNet.Topology.Triangle> list = new List<TriangleNet.Topology.Triangle> ();
      foreach (int[] t in tris) {
        list.Add (new TriangleNet.Topology.Triangle (points[t[0]], points[t[1]], points[t[2]]));
      }
      Triangles = list;
    }

    private static NetTopologySuite.Geometries.Polygon toGeometry (TriangleNet.Geometry.Polygon polygon)
    {
      GeometryFactory factory = new GeometryFactory ();
      LinearRing shell = null;
      List<LinearRing> holes = new List<LinearRing> ();
      for (int i = 0; i < polygon.Count; i++) {
        List<Coordinate> ring = polygon.GetRing (i).ConvertAll (v => new Coordinate (v.X, v.Y));
        ring.Add (ring[0].Copy ());
        LinearRing r = factory.CreateLinearRing (ring.ToArray ());
        if (polygon.IsHole (i)) {
          holes.Add (r);
        } else if (shell == null) {
          shell = r;
        } else {
          throw new ArgumentException ("this stand-in takes one outer ring per polygon");
        }
      }
      return factory.CreatePolygon (shell, holes.ToArray ());
    }

    private void setTriangle (int slot, int[] t)
    {
      tris[slot] = t;
      for (int k = 0; k < 3; k++) {
        edges[(t[k], t[(k + 1) % 3])] = slot;
      }
    }

    private void removeEdges (int[] t)
    {
      for (int k = 0; k < 3; k++) {
        edges.Remove ((t[k], t[(k + 1) % 3]));
      }
    }

    private void refine (double maxArea)
    {
      bool changed = true;
      while (changed) {
        changed = false;
        for (int i = 0; i < tris.Count; i++) {
          if (orient (tris[i][0], tris[i][1], tris[i][2]) / 2 > maxArea) {
            split (i);
            changed = true;
          }
        }
      }
    }

    // Inserts the centroid: the triangle becomes three, then the three outer edges are checked.
    private void split (int slot)
    {
      int a = tris[slot][0], b = tris[slot][1], c = tris[slot][2];
      int p = points.Count;
      points.Add (new Vertex ((points[a].X + points[b].X + points[c].X) / 3, (points[a].Y + points[b].Y + points[c].Y) / 3));
      removeEdges (tris[slot]);
      setTriangle (slot, new int[] { a, b, p });
      tris.Add (null);
      setTriangle (tris.Count - 1, new int[] { b, c, p });
      tris.Add (null);
      setTriangle (tris.Count - 1, new int[] { c, a, p });
      legalize (a, b);
      legalize (b, c);
      legalize (c, a);
    }

    // Flips edge a-b when it has a triangle on both sides, the quadrilateral is convex and the
    // far vertex q lies inside the circumcircle of (a, b, p).
    private void legalize (int a, int b)
    {
      int t1, t2;
      if (!edges.TryGetValue ((a, b), out t1) || !edges.TryGetValue ((b, a), out t2)) {
        return;
      }
      int p = third (tris[t1], a, b);
      int q = third (tris[t2], b, a);
      if (orient (a, q, p) <= 0 || orient (q, b, p) <= 0 || !inCircle (a, b, p, q)) {
        return;
      }
      removeEdges (tris[t1]);
      removeEdges (tris[t2]);
      setTriangle (t1, new int[] { a, q, p });
      setTriangle (t2, new int[] { q, b, p });
      legalize (a, q);
      legalize (q, b);
    }

    private static int third (int[] t, int a, int b)
    {
      for (int k = 0; k < 3; k++) {
        if (t[k] != a && t[k] != b) {
          return t[k];
        }
      }
      throw new InvalidOperationException ("degenerate triangle");
    }

    // Twice the signed area: positive when a, b, c turn counter-clockwise.
    private double orient (int a, int b, int c)
    {
      Vertex pa = points[a], pb = points[b], pc = points[c];
      return (pb.X - pa.X) * (pc.Y - pa.Y) - (pb.Y - pa.Y) * (pc.X - pa.X);
    }

    private bool inCircle (int a, int b, int c, int d)
    {
      double adx = points[a].X - points[d].X, ady = points[a].Y - points[d].Y;
      double bdx = points[b].X - points[d].X, bdy = points[b].Y - points[d].Y;
      double cdx = points[c].X - points[d].X, cdy = points[c].Y - points[d].Y;
      double al = adx * adx + ady * ady, bl = bdx * bdx + bdy * bdy, cl = cdx * cdx + cdy * cdy;
      double det = al * (bdx * cdy - cdx * bdy) + bl * (cdx * ady - adx * cdy) + cl * (adx * bdy - bdx * ady);
      // The tolerance keeps nearly cocircular points from flipping back and forth.
      return det > 1e-12 * (al + bl + cl) * (al + bl + cl);
    }
  }
}

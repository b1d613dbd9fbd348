using System;
using System.Collections.Generic;
using Clipper2Lib;

/// <summary>
/// One or more disjoint polygons, each an outer ring with holes, kept as Clipper paths in integer
/// units (game coordinate x 100, as Vertex.getIntPoint gives).
/// </summary>
public class SlicedPolygon
{
  private static readonly double COEFF = 100;

  private Paths64 paths;
  private List<Segment> edges = null;

  public SlicedPolygon (Contour contour)
  {
    Path64 path = new Path64 ();
    foreach (GameVertex v in contour.getVertices ()) {
      path.Add (new Point64 (v.getIntPoint ().X, v.getIntPoint ().Y));
    }
    paths = Clipper.Union (new Paths64 { path }, FillRule.NonZero);
  }

  private SlicedPolygon (Paths64 paths)
  {
    this.paths = paths;
  }

  /// <summary>
  /// This polygon minus the union of all[from..], which lie on top of it.
  /// </summary>
  public SlicedPolygon difference (int from, List<SlicedPolygon> all)
  {
    Paths64 clip = new Paths64 ();
    for (int i = from; i < all.Count; i++) {
      clip.AddRange (all[i].paths);
    }
    return new SlicedPolygon (Clipper.Difference (paths, clip, FillRule.NonZero));
  }

  /// <summary>
  /// Same shape, with every edge longer than MAX_DISTANCE_IN_CONTOUR split into equal pieces. The
  /// split points are computed from the lexicographically smaller end, so an edge shared by two
  /// polygons and walked in opposite directions gets the same points in both.
  /// </summary>
  public SlicedPolygon cutLongEdges ()
  {
    double max = Constants.MAX_DISTANCE_IN_CONTOUR * COEFF;
    Paths64 result = new Paths64 ();
    foreach (Path64 path in paths) {
      Path64 cut = new Path64 ();
      for (int i = 0; i < path.Count; i++) {
        Point64 a = path[i];
        Point64 b = path[(i + 1) % path.Count];
        cut.Add (a);
        bool reversed = b.X < a.X || (b.X == a.X && b.Y < a.Y);
        Point64 lo = reversed ? b : a;
        Point64 hi = reversed ? a : b;
        int n = (int)Math.Ceiling (Math.Sqrt ((double)(hi.X - lo.X) * (hi.X - lo.X) + (double)(hi.Y - lo.Y) * (hi.Y - lo.Y)) / max);
        List<Point64> inner = new List<Point64> ();
        for (int k = 1; k < n; k++) {
          inner.Add (new Point64 (lo.X + Math.Round ((double)(hi.X - lo.X) * k / n), lo.Y + Math.Round ((double)(hi.Y - lo.Y) * k / n)));
        }
        if (reversed) {
          inner.Reverse ();
        }
        cut.AddRange (inner);
      }
      result.Add (cut);
    }
    return new SlicedPolygon (result);
  }

  /// <summary>
  /// Distance in meters to the nearest edge of any ring.
  /// </summary>
  public float distanceTo (GameVertex p)
  {
    float res = Single.MaxValue;
    foreach (Segment s in getEdges ()) {
      res = Math.Min (res, s.distanceTo (p));
    }
    return res * 1000;
  }

  /// <summary>
  /// True when the segment touches or crosses an edge of any ring.
  /// </summary>
  public bool intersect (Segment segment)
  {
    foreach (Segment s in getEdges ()) {
      if (s.intersect (segment)) {
        return true;
      }
    }
    return false;
  }

  /// <summary>
  /// Inside an odd number of rings, or on the edge of any ring.
  /// </summary>
  public bool isPointInside (GameVertex p)
  {
    Point64 pt = new Point64 (p.getIntPoint ().X, p.getIntPoint ().Y);
    int inside = 0;
    foreach (Path64 path in paths) {
      PointInPolygonResult r = Clipper.PointInPolygon (pt, path);
      if (r == PointInPolygonResult.IsOn) {
        return true;
      } else if (r == PointInPolygonResult.IsInside) {
        inside++;
      }
    }
    return inside % 2 == 1;
  }

  /// <summary>
  /// Each outer ring with its direct holes. An island inside a hole is a cheese of its own.
  /// </summary>
  public List<CheesePolygon> getDisjointCheesePolygons ()
  {
    PolyTree64 tree = new PolyTree64 ();
    Clipper.BooleanOp (ClipType.Union, paths, new Paths64 (), tree, FillRule.NonZero);
    List<CheesePolygon> res = new List<CheesePolygon> ();
    addCheeses (tree, res);
    return res;
  }

  private static void addCheeses (PolyPath64 node, List<CheesePolygon> res)
  {
    for (int i = 0; i < node.Count; i++) {
      PolyPath64 outer = node[i];
      List<Path64> holes = new List<Path64> ();
      for (int j = 0; j < outer.Count; j++) {
        holes.Add (outer[j].Polygon);
        addCheeses (outer[j], res);
      }
      res.Add (new CheesePolygon (outer.Polygon, holes));
    }
  }

  private List<Segment> getEdges ()
  {
    if (edges != null) {
      return edges;
    }
    edges = new List<Segment> ();
    foreach (Path64 path in paths) {
      for (int i = 0; i < path.Count; i++) {
        edges.Add (new Segment (toGameVertex (path[i]), toGameVertex (path[(i + 1) % path.Count])));
      }
    }
    return edges;
  }

  private static GameVertex toGameVertex (Point64 p)
  {
    return new GameVertex (p.X / COEFF, p.Y / COEFF);
  }
}

using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Triangle in 2D that also keeps its three edges, which it uses for the inside test and the
/// distance queries.
/// </summary>
public class Triangle
{
  protected GameVertex h;
  protected GameVertex m;
  protected GameVertex n;
  protected List<Segment> segments;

  public Triangle (GameVertex v1, GameVertex v2, GameVertex v3)
  {
    h = v1;
    m = v2;
    n = v3;
    createSegments ();
  }

  private void createSegments () //creates all 3 segments that make up this triangle.
  {
    segments = new List<Segment> ();
    segments.Add (new Segment (h, m));
    segments.Add (new Segment (m, n));
    segments.Add (new Segment (n, h));
  }

  /// <summary>
  /// Indices 0 to 2 give h, m and n. Any other index returns null instead of throwing.
  /// </summary>
  public GameVertex this [int index] {

    get {
      if (index == 0) {
        return h;
      } else if (index == 1) {
        return m;
      } else if (index == 2) {
        return n;
      } else {
        return null;
      }
    }
    set {
      //This doesnt do anything.
    }
  }

  public Contour getContour ()
  {
    ContourBuilder builder = new ContourBuilder ();
    builder.addVertex (h);
    builder.addVertex (m);
    builder.addVertex (n);
    return builder.build ();
  }

  private float sign (Vector2 p1, Vector2 p2, Vector2 p3)
  {
    return (p1.x - p3.x) * (p2.y - p3.y) - (p2.x - p3.x) * (p1.y - p3.y);
  }

  /// <summary>
  /// The point is inside when all three edge signs agree, so either winding order works. A point
  /// exactly on an edge has sign 0, which counts as not negative.
  /// </summary>
  public bool isPointInside (GameVertex p)
  {
    //Sign-method to determine if position p is inside triangle.
    bool b1 = sign (p.getVector (), h.getVector (), m.getVector ()) < 0.0f;
    bool b2 = sign (p.getVector (), m.getVector (), n.getVector ()) < 0.0f;
    bool b3 = sign (p.getVector (), n.getVector (), h.getVector ()) < 0.0f;

    return ((b1 == b2) && (b2 == b3));
  }

  /// <summary>
  /// Compares edges with Segment.Equals. If more than one edge matches, the last match wins, and
  /// null means the triangles share no edge.
  /// </summary>
  public Segment edgeShared (Triangle other)
  {
    Segment res = null;
    foreach (Segment s in this.segments) {
      foreach (Segment otherS in other.segments) {
        if (s.Equals (otherS)) {
          res = s;
        }
      }
    }
    return res;
  }

  /// <summary>
  /// When nothing is shared, the out value is a NaN vertex rather than null. Only the first match
  /// is reported, even if two vertices are shared.
  /// </summary>
  public bool vertexShared (Triangle other, out GameVertex shared)
  {
    bool isShared = false;
    shared = new GameVertex (new Vector2 (float.NaN, float.NaN));

    if (h == other.h) {
      shared = h;
      isShared = true;
    } else if (h == other.m) {
      shared = h;
      isShared = true;
    } else if (h == other.n) {
      shared = h;
      isShared = true;
    } else if (m == other.h) {
      shared = m;
      isShared = true;
    } else if (m == other.m) {
      shared = m;
      isShared = true;
    } else if (m == other.n) {
      shared = m;
      isShared = true;
    } else if (n == other.h) {
      shared = n;
      isShared = true;
    } else if (n == other.m) {
      shared = n;
      isShared = true;
    } else if (n == other.n) {
      shared = n;
      isShared = true;
    }

    return isShared;
  }

  /// <summary>
  /// Starts from float MaxValue and keeps the smallest distance over the three edges.
  /// </summary>
  public float minDistanceTo (Segment seg)
  {
    float res = Single.MaxValue;
    foreach (Segment s in segments) {
      res = Math.Min (res, s.distanceTo (seg));
    }
    return res;
  }

  /// <summary>
  /// Starts from float MinValue, so the result is the largest edge distance, since there are always
  /// three edges.
  /// </summary>
  public float maxDistanceTo (Segment seg)
  {
    float res = Single.MinValue;
    foreach (Segment s in segments) {
      res = Math.Max (res, s.distanceTo (seg));
    }
    return res;
  }

  public float minDistanceTo (GameVertex pt)
  {
    float res = Single.MaxValue;
    foreach (Segment s in segments) {
      res = Math.Min (res, s.distanceTo (pt));
    }
    return res;
  }

  public float maxDistanceTo (GameVertex pt)
  {
    float res = Single.MinValue;
    foreach (Segment s in segments) {
      res = Math.Max (res, s.distanceTo (pt));
    }
    return res;
  }
}

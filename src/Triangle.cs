/*
 * A basic 2D triangle over three GameVertex corners, used for geometric queries. The constructor
 * builds the edges a-b, b-c and c-a once. edgeShared and the distance methods work over those
 * edges, isPointInside uses signs of cross products, vertexShared compares corners with ==, and
 * getContour passes the corners to a ContourBuilder.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Triangle
{
  protected GameVertex a;
  protected GameVertex b;
  protected GameVertex c;
  protected List<Segment> segments;

  public Triangle (GameVertex v1, GameVertex v2, GameVertex v3)
  {
    a = v1;
    b = v2;
    c = v3;
    createSegments ();
  }

  private void createSegments () //creates all 3 segments that make up this triangle.
  {
    segments = new List<Segment> ();
    segments.Add (new Segment (a, b));
    segments.Add (new Segment (b, c));
    segments.Add (new Segment (c, a));
  }

  /// <summary>
  /// Indices 0 to 2 give a, b and c. Any other index returns null instead of throwing.
  /// </summary>
  public GameVertex this [int index] {

    get {
      if (index == 0) {
        return a;
      } else if (index == 1) {
        return b;
      } else if (index == 2) {
        return c;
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
    builder.addVertex (a);
    builder.addVertex (b);
    builder.addVertex (c);
    return builder.build ();
  }

  private float sign (Vector2 p1, Vector2 p2, Vector2 p3)
  {
    // This is the cross product of p1-p3 and p2-p3, whose sign tells which side of the line
    // through p2 and p3 the point p1 lies on. For example, p1=(0,1), p2=(1,0), p3=(0,0) gives -1.
    return (p1.x - p3.x) * (p2.y - p3.y) - (p2.x - p3.x) * (p1.y - p3.y);
  }

  public bool isPointInside (GameVertex p)
  {
    //Sign-method to determine if position p is inside triangle.
    bool b1 = sign (p.getVector (), a.getVector (), b.getVector ()) < 0.0f;
    bool b2 = sign (p.getVector (), b.getVector (), c.getVector ()) < 0.0f;
    bool b3 = sign (p.getVector (), c.getVector (), a.getVector ()) < 0.0f;

    // A point is inside when all three signs agree, whatever the winding. For the triangle
    // (0,0),(1,0),(0,1) and p=(0.2,0.2), the three values are 0.2, 0.6 and 0.2, all not negative,
    // so p is inside. A value of exactly 0, on an edge, counts as not negative.
    return ((b1 == b2) && (b2 == b3));
  }

  /// <summary>
  /// Every pair of edges is compared with Segment.Equals. If several pairs match, the last one
  /// found is returned; null means no shared edge.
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

  public bool vertexShared (Triangle other, out GameVertex shared)
  {
    bool isShared = false;
    // shared starts as a NaN point rather than null when nothing matches. The first match in the
    // order a, b, c wins.
    shared = new GameVertex (new Vector2 (float.NaN, float.NaN));

    if (a == other.a) {
      shared = a;
      isShared = true;
    } else if (a == other.b) {
      shared = a;
      isShared = true;
    } else if (a == other.c) {
      shared = a;
      isShared = true;
    } else if (b == other.a) {
      shared = b;
      isShared = true;
    } else if (b == other.b) {
      shared = b;
      isShared = true;
    } else if (b == other.c) {
      shared = b;
      isShared = true;
    } else if (c == other.a) {
      shared = c;
      isShared = true;
    } else if (c == other.b) {
      shared = c;
      isShared = true;
    } else if (c == other.c) {
      shared = c;
      isShared = true;
    }

    return isShared;
  }

  public float minDistanceTo (Segment seg)
  {
    // Starts at the largest float and keeps the smallest of the three edge distances.
    float res = Single.MaxValue;
    foreach (Segment s in segments) {
      res = Math.Min (res, s.distanceTo (seg));
    }
    return res;
  }

  public float maxDistanceTo (Segment seg)
  {
    // Single.MinValue is the most negative float, so the first edge distance replaces it.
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

using System;
using UnityEngine;

/// <summary>
/// A 2D segment between two game points. Intersection is inclusive: touching at an end or
/// overlapping along the same line counts, within a tiny tolerance for float rounding.
/// </summary>
public class Segment
{
  private GameVertex first;
  private GameVertex second;

  public Segment (GameVertex firstPoint, GameVertex secondPoint)
  {
    first = firstPoint;
    second = secondPoint;
  }

  public GameVertex getFirstPoint ()
  {
    return first;
  }

  public GameVertex getSecondPoint ()
  {
    return second;
  }

  public static float dot (Vector3 v1, Vector3 v2)
  {
    return v1.x * v2.x + v1.y * v2.y + v1.z * v2.z;
  }

  public bool intersect (Segment other)
  {
    if (crosses (other)) {
      return true;
    }
    double tol = tolerance (other);
    return distance (other.first) <= tol || distance (other.second) <= tol
      || other.distance (first) <= tol || other.distance (second) <= tol;
  }

  public float distanceTo (Segment other)
  {
    if (intersect (other)) {
      return 0;
    }
    double d = Math.Min (distance (other.first), distance (other.second));
    d = Math.Min (d, Math.Min (other.distance (first), other.distance (second)));
    return (float)d;
  }

  public float distanceTo (GameVertex p)
  {
    return (float)distance (p);
  }

  /// <summary>
  /// Point of this segment closest to the other one: where they cross when they do.
  /// </summary>
  public GameVertex closestPointTo (Segment other)
  {
    if (crosses (other)) {
      double o1 = cross (other.first, other.second, first);
      double o2 = cross (other.first, other.second, second);
      double t = o1 / (o1 - o2);
      return new GameVertex (first.x () + t * (second.x () - first.x ()), first.y () + t * (second.y () - first.y ()));
    }
    GameVertex best = closestPointTo (other.first);
    double bestDistance = distance (other.first);
    if (distance (other.second) < bestDistance) {
      best = closestPointTo (other.second);
      bestDistance = distance (other.second);
    }
    if (other.distance (first) < bestDistance) {
      best = first;
      bestDistance = other.distance (first);
    }
    if (other.distance (second) < bestDistance) {
      best = second;
    }
    return best;
  }

  /// <summary>
  /// Point of this segment closest to p: the projection of p, kept between the two ends.
  /// </summary>
  public GameVertex closestPointTo (GameVertex p)
  {
    double t = parameterOf (p);
    if (t <= 0) {
      return first;
    } else if (t >= 1) {
      return second;
    }
    return new GameVertex (first.x () + t * (second.x () - first.x ()), first.y () + t * (second.y () - first.y ()));
  }

  private double parameterOf (GameVertex p)
  {
    double dx = second.x () - first.x ();
    double dy = second.y () - first.y ();
    double length2 = dx * dx + dy * dy;
    if (length2 == 0) {
      return 0;
    }
    return ((p.x () - first.x ()) * dx + (p.y () - first.y ()) * dy) / length2;
  }

  private double distance (GameVertex p)
  {
    double t = Math.Max (0, Math.Min (1, parameterOf (p)));
    double x = first.x () + t * (second.x () - first.x ()) - p.x ();
    double y = first.y () + t * (second.y () - first.y ()) - p.y ();
    return Math.Sqrt (x * x + y * y);
  }

  // Twice the signed area of (a, b, c): positive when c is on the left of a->b.
  private static double cross (GameVertex a, GameVertex b, GameVertex c)
  {
    return ((double)b.x () - a.x ()) * ((double)c.y () - a.y ()) - ((double)b.y () - a.y ()) * ((double)c.x () - a.x ());
  }

  // True when each segment has one end strictly on each side of the other.
  private bool crosses (Segment other)
  {
    double o1 = cross (first, second, other.first);
    double o2 = cross (first, second, other.second);
    double o3 = cross (other.first, other.second, first);
    double o4 = cross (other.first, other.second, second);
    return ((o1 > 0 && o2 < 0) || (o1 < 0 && o2 > 0)) && ((o3 > 0 && o4 < 0) || (o3 < 0 && o4 > 0));
  }

  // About a few float steps at the size of the coordinates involved.
  private double tolerance (Segment other)
  {
    double size = 1;
    foreach (GameVertex v in new GameVertex[] { first, second, other.first, other.second }) {
      size = Math.Max (size, Math.Max (Math.Abs (v.x ()), Math.Abs (v.y ())));
    }
    return 1e-6 * size;
  }

  /// <summary>
  /// Direction does not matter: A-B equals B-A. The ends are compared with their own Equals.
  /// </summary>
  public override bool Equals (object obj)
  {
    Segment s = obj as Segment;
    if (s == null) {
      return false;
    }
    return (first.Equals (s.first) && second.Equals (s.second)) || (first.Equals (s.second) && second.Equals (s.first));
  }

  public override int GetHashCode ()
  {
    return unchecked(first.GetHashCode () + second.GetHashCode ());
  }
}

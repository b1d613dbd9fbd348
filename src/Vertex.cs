/*
 * A 3D point in meters, kept as a Unity Vector3 together with a Clipper IntPoint that is computed
 * once at construction through Converter's scale of 100. Both fields are readonly. Arithmetic
 * operators build new vertices, and subtracting two vertices gives a Vector. == and Equals compare
 * with Unity's Vector3 ==, which allows a very small difference, while the hash comes from the
 * integer point.
 */
using System.Collections.Generic;
using ClipperLib;
using UnityEngine;

public class Vertex //3d terrain point
{
  protected readonly Vector3 vec;
  protected readonly IntPoint pt;
  private List<Segment> segments;

  public Vertex (Vertex vertex)
  {
    vec = vertex.vec;
    pt = vertex.pt;
  }

  public Vertex (Vector3 point)
  {
    // The Vector3 converts implicitly to Vector2, so z is dropped and the IntPoint holds only x
    // and y times 100.
    pt = Converter.vectorToIntPoint (point);
    vec = point;
  }

  public Vertex (double x, double y, double z)
  {
    vec = new Vector3 ((float)x, (float)y, (float)z);
    pt = Converter.vectorToIntPoint (vec); 
  }

  public Vector3 getVector ()
  {
    return vec;
  }

  public Vector3 getVector (float z) //all 3d points have an altitude, but sometimes we just need the x and y
  {  
    return new Vector3 (vec.x, vec.y, z);
  }

  public IntPoint getIntPoint ()
  {
    return pt;
  }


  public float x ()
  {
    return vec.x;
  }

  public float y ()
  {
    return vec.y;
  }

  public float z ()
  {
    return vec.z;
  }

  /// <summary>
  /// The distance goes through the Vector difference, so z counts too.
  /// </summary>
  public float distance (Vertex other)
  {
    return (this - other).norm ();
  }

  public static Vertex operator + (Vertex v1, Vector v2)
  {
    return new Vertex (v1.getVector () + v2.getValue ());
  }

  public static Vertex operator - (Vertex v1, Vector v2)
  {
    return new Vertex (v1.getVector () - v2.getValue ());
  }

  public static Vertex operator + (Vertex v1, Vertex v2)
  {
    return new Vertex (v1.getVector () + v2.getVector ());
  }

  public static Vector operator - (Vertex v1, Vertex v2)
  {
    return new Vector (v1.getVector () - v2.getVector ());
  }

  public static Vertex operator / (Vertex v1, float v2)
  {
    return new Vertex (v1.getVector () / v2);
  }

  public static bool operator == (Vertex v1, Vertex v2) //overrides ==-operator.
  {
    // The reference check handles two nulls. The later null checks use ReferenceEquals because ==
    // here would call this operator again.
    if (object.ReferenceEquals (v1, v2)) {
      return true;
    }
    if (object.ReferenceEquals (v1, null)) { 
      return false;
    }
    if (object.ReferenceEquals (v2, null)) { 
      return false;
    }
    return v1.vec == v2.vec;
  }

  public static bool operator != (Vertex v1, Vertex v2) //overrides !=-operator.
  {
    return !(v1 == v2);
  }

  public override bool Equals (object obj)
  {
    Vertex v = obj as Vertex;
    if (v == null) {
      return false;
    }

    return v.vec == vec;
  }

  public override int GetHashCode ()
  {
    // The hash is the sum of the scaled x and y, with z ignored. For example, (1,2) and (2,1) both
    // hash to 300.
    return (int)(pt.X + pt.Y);
  }
}

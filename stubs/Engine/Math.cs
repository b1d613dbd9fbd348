// Stand-in for the game engine (UnityEngine): vectors and maths with real arithmetic.
using System;

namespace UnityEngine
{
  public struct Vector2
  {
    public float x;
    public float y;

    public static Vector2 zero { get { return new Vector2 (0, 0); } }

    public Vector2 (float x, float y)
    {
      this.x = x;
      this.y = y;
    }

    public float magnitude { get { return (float)Math.Sqrt (x * x + y * y); } }

    public Vector2 normalized {
      get {
        float m = magnitude;
        return m > 1e-5f ? new Vector2 (x / m, y / m) : zero;
      }
    }

    public static Vector2 operator + (Vector2 a, Vector2 b) { return new Vector2 (a.x + b.x, a.y + b.y); }
    public static Vector2 operator - (Vector2 a, Vector2 b) { return new Vector2 (a.x - b.x, a.y - b.y); }
    public static Vector2 operator * (Vector2 a, float d) { return new Vector2 (a.x * d, a.y * d); }
    public static Vector2 operator / (Vector2 a, float d) { return new Vector2 (a.x / d, a.y / d); }
    /// <summary>
    /// Exact comparison of each component. Unity's Vector2 == instead counts two vectors as equal
    /// when the squared length of their difference is below 1e-10.
    /// </summary>
    public static bool operator == (Vector2 a, Vector2 b) { return a.x == b.x && a.y == b.y; }
    public static bool operator != (Vector2 a, Vector2 b) { return !(a == b); }
    public static implicit operator Vector3 (Vector2 v) { return new Vector3 (v.x, v.y, 0); }
    public static implicit operator Vector2 (Vector3 v) { return new Vector2 (v.x, v.y); }

    public override bool Equals (object other) { return other is Vector2 && this == (Vector2)other; }
    public override int GetHashCode () { return x.GetHashCode () ^ (y.GetHashCode () << 2); }
    public override string ToString () { return "(" + x + ", " + y + ")"; }
  }

  public struct Vector3
  {
    public float x;
    public float y;
    public float z;

    public Vector3 (float x, float y, float z)
    {
      this.x = x;
      this.y = y;
      this.z = z;
    }

    public Vector3 (float x, float y) : this (x, y, 0)
    {
    }

    public float magnitude { get { return (float)Math.Sqrt (x * x + y * y + z * z); } }

    public Vector3 normalized {
      get {
        float m = magnitude;
        return m > 1e-5f ? this / m : new Vector3 (0, 0, 0);
      }
    }

    public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
    public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
    public static Vector3 operator * (Vector3 a, float d) { return new Vector3 (a.x * d, a.y * d, a.z * d); }
    public static Vector3 operator / (Vector3 a, float d) { return new Vector3 (a.x / d, a.y / d, a.z / d); }
    /// <summary>
    /// Exact here as well. Unity's Vector3 == treats any difference whose squared length is below
    /// 1e-10 as equal.
    /// </summary>
    public static bool operator == (Vector3 a, Vector3 b) { return a.x == b.x && a.y == b.y && a.z == b.z; }
    public static bool operator != (Vector3 a, Vector3 b) { return !(a == b); }

    public override bool Equals (object other) { return other is Vector3 && this == (Vector3)other; }
    public override int GetHashCode () { return x.GetHashCode () ^ (y.GetHashCode () << 2) ^ (z.GetHashCode () >> 2); }
    public override string ToString () { return "(" + x + ", " + y + ", " + z + ")"; }
  }

  public struct Quaternion
  {
    /// <summary>
    /// With no fields, identity here is just the default value. Unity's identity is the quaternion
    /// (0, 0, 0, 1).
    /// </summary>
    public static Quaternion identity { get { return new Quaternion (); } }
  }

  public struct Color
  {
    public float r, g, b, a;

    public static Color red { get { return new Color { r = 1, a = 1 }; } }
  }

  public static class Mathf
  {
    public static float Cos (float f) { return (float)Math.Cos (f); }
    public static float Sin (float f) { return (float)Math.Sin (f); }
    public static float Acos (float f) { return (float)Math.Acos (f); }
    public static float Abs (float f) { return Math.Abs (f); }
    public static float Round (float f) { return (float)Math.Round (f); }

    // As in the engine, the sign of 0 is 1.
    public static float Sign (float f) { return f >= 0 ? 1 : -1; }
  }
}

using UnityEngine;

public class Vector //A vector in 3d space
{
  private Vector3 vec; //The 3d Unity-Vector that this class encapsulates.

  public Vector (Vector3 vec) //Encapsulates unity-vector
  {
    this.vec = vec;
  }

  public Vector (float x, float y, float z) //Encapsulates coordinates in vec
  {
    vec = new Vector3 (x, y, z);
  }

  public Vector3 getValue () //getter
  {
    return vec;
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

  public float norm () //Calculate length of vector.
  {
    return vec.magnitude;
  }

  /// <summary>
  /// A zero vector normalizes to zero in Unity.
  /// </summary>
  public Vector normalized () //Normizes vector, returns new vector-object
  {
    return new Vector (vec.normalized);
  }

  public float dot (Vector other) //dot-product.
  {
    return (vec.x * other.vec.x) + (vec.y * other.vec.y) + (vec.z * other.vec.z);
  }

  /// <summary>
  /// Signed angle in radians. The sign comes from the z of the 2D cross product, and the result is
  /// 0 when that is 0.
  /// </summary>
  public float angle (Vector other) //Angle between 2 vectors in radians
  {
    Vector a = this.normalized ();
    Vector b = other.normalized ();
    float d = a.dot (b);
    // Rounding can push the dot product just past 1 or -1, which would make Acos return NaN.
    if (d > 1) {
      d = 1;
    } else if (d < -1) {
      d = -1;
    }

    // Positive when other lies counter-clockwise of this.
    return Mathf.Acos (d) * Mathf.Sign (a.x () * b.y () - a.y () * b.x ());
  }

  public static Vector operator * (Vector v, float val) //multiplication of vector with a scalar.
  {
    return new Vector (v.vec * val);
  }
}

/*
 * Converts between float vectors and Clipper's integer points by scaling with 100, so two decimals
 * survive and the rest is cut off: (1.234, 5) becomes (123, 500) and comes back as (1.23, 5).
 * Meters and game coordinates differ by a factor of 1000.
 */
using ClipperLib;
using UnityEngine;

public abstract class Converter //class used to convert between different types.
{
  private static float coeff = 100;

  public static Vector2 intPointToVector (IntPoint point)
  {
    return new Vector2 (point.X / coeff, point.Y / coeff);
  }

  public static Vector2 netVertexToVector (TriangleNet.Geometry.Vertex point)
  {
    return new Vector2 ((float)point.X / coeff, (float)point.Y / coeff);
  }

  public static IntPoint vectorToIntPoint (Vector2 point)
  {
    return new IntPoint (point.x * coeff, point.y * coeff);
  }

  public static GameVertex metersToGameCoo (Vertex v)
  {
    return new GameVertex (v.x () / 1000, v.y () / 1000);
  }

  /// <summary>
  /// Only x and y are scaled; z is passed through unchanged.
  /// </summary>
  public static Vertex gameCooToMeters (GameVertex v, float z)
  {
    return new Vertex (v.x () * 1000, v.y () * 1000, z);
  }
}

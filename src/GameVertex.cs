using UnityEngine;

/// <summary>
/// A 2D point in game coordinates (km). Its z is always 0.
/// </summary>
public class GameVertex : Vertex
{
  public GameVertex (Vector2 point) : base (new Vector3 (point.x, point.y, 0))
  {
  }

  public GameVertex (double x, double y) : base (x, y, 0)
  {
  }
}

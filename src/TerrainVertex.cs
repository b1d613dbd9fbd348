using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Terrain vertex. Equality is loose here, so vertices that round to the same whole point count as equal.
/// </summary>
public class TerrainVertex : GameVertex //A point that makes up a triangle of terrain.
{
  private List<TerrainSegment> segments = new List<TerrainSegment> ();

  public TerrainVertex (Vector2 point) : base (point)
  {
  }

  public TerrainVertex (double x, double y) : base (x, y)
  {
  }

  public void link (TerrainSegment s) //Associates a segment with this vertex.
  {
    segments.Add (s);
  }

  public override bool Equals (object obj)
  {
    TerrainVertex v = obj as TerrainVertex;
    if (v == null) {
      return false;
    }

    // Equal when the points round to the same whole point, as GetHashCode does.
    return Mathf.Round (v.vec.x) == Mathf.Round (vec.x) && Mathf.Round (v.vec.y) == Mathf.Round (vec.y);
  }

  public override int GetHashCode ()
  {
    // Example: (12.3, 4.6) gives 12 * 10000 + 5 = 120005.
    return (int)(Mathf.Round (vec.x) * 10000 + Mathf.Round (vec.y));
  }
}

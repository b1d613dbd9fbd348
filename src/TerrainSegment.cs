/// <summary>
/// An edge of the terrain mesh that records up to two adjacent triangles. link fills the first free
/// slot, and any later call replaces the second. getOther returns the triangle across the edge, or
/// null on a boundary edge or for a triangle that is not linked.
/// </summary>
public class TerrainSegment : Segment
{
  private TerrainVertex v1;
  private TerrainVertex v2;

  private TerrainTriangle t1 = null;
  private TerrainTriangle t2 = null;

  public TerrainSegment (TerrainVertex firstPoint, TerrainVertex secondPoint)
    : base(firstPoint, secondPoint)
  {
    v1 = firstPoint;
    v2 = secondPoint;
  }

  public void link (TerrainTriangle terrainTriangle)
  {
    if (t1 == null) {
      t1 = terrainTriangle;
    } else {
      t2 = terrainTriangle;
    }
  }

  public TerrainTriangle getOther (TerrainTriangle terrainTriangle)
  {
    if (t1 == terrainTriangle) {
      return t2;
    } else if (t2 == terrainTriangle) {
      return t1;
    }

    return null;
  }

  public bool hasTwoTriangles ()
  {
    return t1 != null && t2 != null;
  }
}

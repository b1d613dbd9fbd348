/*
 * A terrain triangle used for navigation. Before getNeighborgs or hasThreeNeighbors is used, link
 * must be given each of its three segments, and the segments must be linked back to their
 * triangles. getNeighborgs collects the triangles across each edge once and caches them. The
 * previous, weight and processed properties hold path-search state, and they keep their values
 * between searches.
 */
using System.Collections.Generic;
using UnityEngine;

public class TerrainTriangle : Triangle
{
  private TerrainVertex v1;
  private TerrainVertex v2;
  private TerrainVertex v3;

  // Representation of the segments that make up this triangle
  private TerrainSegment s1;
  private TerrainSegment s2;
  private TerrainSegment s3;
  private DTerrain terrain;

  // Variables needed for navigation-calculations
  private TerrainTriangle previousTriangle;
  private double pathWeight;
  private bool isProcessed;

  private List<TerrainTriangle> neighborgs = null;

  public TerrainTriangle (TerrainVertex v1, TerrainVertex v2, TerrainVertex v3, DTerrain terrain) : base (v1, v2, v3)
  {
    this.v1 = v1;
    this.v2 = v2;
    this.v3 = v3;
    this.terrain = terrain;
  }

  /// <summary>
  /// Each edge matches its two corners in either order. A segment that matches no edge is only
  /// logged.
  /// </summary>
  public void link (TerrainSegment s) //associates one of three segments with this triangle.
  {
    if (s.getFirstPoint () == v1 && s.getSecondPoint () == v2) {
      s1 = s;
    } else if (s.getFirstPoint () == v2 && s.getSecondPoint () == v1) {
      s1 = s;
    } else if (s.getFirstPoint () == v2 && s.getSecondPoint () == v3) {
      s2 = s;
    } else if (s.getFirstPoint () == v3 && s.getSecondPoint () == v2) {
      s2 = s;
    } else if (s.getFirstPoint () == v3 && s.getSecondPoint () == v1) {
      s3 = s;
    } else if (s.getFirstPoint () == v1 && s.getSecondPoint () == v3) {
      s3 = s;
    } else {
      Debug.Log ("Bad link");
    }
  }

  /// <summary>
  /// All three segments must be linked. The result is true only for a triangle with a neighbor
  /// across every edge.
  /// </summary>
  public bool hasThreeNeighbors ()
  {
    return s1.hasTwoTriangles () && s2.hasTwoTriangles () && s3.hasTwoTriangles ();
  }

  public DTerrain getTerrain ()
  {
    return terrain;
  }

  public List<TerrainTriangle> getNeighborgs ()
  {
    // The list is built on the first call, so segments linked later are not reflected.
    if (neighborgs != null) {
      return neighborgs;
    }

    neighborgs = new List<TerrainTriangle> ();

    addNeighborgs (s1);
    addNeighborgs (s2);
    addNeighborgs (s3);

    return neighborgs;
  }

  private void addNeighborgs (TerrainSegment segment)
  {
    TerrainTriangle other = segment.getOther (this);

    // A boundary edge adds nothing, so a triangle has zero to three neighbors.
    if (other != null) {
      neighborgs.Add (other);
    }
  }

  public TerrainTriangle previous {
    get {
      return previousTriangle;
    }
    set {
      previousTriangle = value;
    }
  }

  public double weight {
    get {
      return pathWeight;
    }
    set {
      pathWeight = value;
    }
  }

  public bool processed {
    get {
      return isProcessed;
    }
    set {
      isProcessed = value;
    }
  }
}

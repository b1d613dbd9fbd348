/*
 * Pairs a SlicedPolygon shape with a DTerrain and feeds it to Triangulation in two ways. addToGame
 * makes a new GameObject whose MeshRenderer uses the terrain's material and whose MeshFilter holds
 * the display triangulation. triangulate adds to shared sets of terrain vertices, segments and
 * triangles. Point tests go straight to the sliced polygon.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A piece of the map with a single terrain.
/// </summary>
public class MapPolygon : GamePolygon
{
  private DTerrain terrain;

  public MapPolygon (Contour contour, DTerrain terrain) : base (new SlicedPolygon (contour))
  {
    this.terrain = terrain;
  }

  public MapPolygon (SlicedPolygon polygon, DTerrain terrain) : base (polygon)
  {
    this.terrain = terrain;
  }

  public DTerrain getTerrain ()
  {
    return terrain;
  }

  public bool isPointInside (GameVertex p)
  {
    return slicedPolygon.isPointInside (p);
  }

  public void addToGame () //creates the displayed mesh of this polygon.
  {
    GameObject o = new GameObject ();
    MeshRenderer renderer = o.AddComponent (typeof(MeshRenderer)) as MeshRenderer;
    renderer.material = terrain.getMaterial ();
    MeshFilter filter = o.AddComponent (typeof(MeshFilter)) as MeshFilter;

    List<int> indices;
    List<Vector3> vertices;
    Triangulation.triangulateForDisplay (this, 0, out indices, out vertices);

    Mesh mesh = new Mesh ();
    mesh.vertices = vertices.ToArray ();
    mesh.triangles = indices.ToArray ();
    mesh.RecalculateNormals ();
    filter.mesh = mesh;
  }

  public void triangulate (Set<TerrainVertex> vertices, Set<TerrainSegment> segments, Set<TerrainTriangle> triangles)
  {
    Triangulation.triangulateForTerrain (this, vertices, segments, triangles);
  }
}

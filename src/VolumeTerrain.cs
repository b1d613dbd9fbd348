using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A hidden mesh of the whole map, used for collision checks against the terrain.
/// </summary>
public class VolumeTerrain //a volume-mesh of the terrain, for whole terrain collision checks
{
  private MeshFilter filter;

  public VolumeTerrain ()
  {
    GameObject o = new GameObject ();
    MeshRenderer renderer = o.AddComponent (typeof(MeshRenderer)) as MeshRenderer;
    renderer.material = GameController.defaultMaterial;
    renderer.enabled = false;
    filter = o.AddComponent (typeof(MeshFilter)) as MeshFilter;

    List<Vector3> points = new List<Vector3> ();
    List<int> indices = new List<int> ();
    // Grid of GRIDE_SIZE by GRIDE_SIZE samples. The step is range / (GRIDE_SIZE - 1), so the last
    // row lies on maxX and maxY. With size 5 over 0..100 the samples are 0, 25, 50, 75 and 100.
    for (int i = 0; i < Constants.GRIDE_SIZE; i++) {
      for (int j = 0; j < Constants.GRIDE_SIZE; j++) {
        float x = GameController.minX + i * (GameController.maxX - GameController.minX) / (Constants.GRIDE_SIZE - 1);
        float y = GameController.minY + j * (GameController.maxY - GameController.minY) / (Constants.GRIDE_SIZE - 1);
        float z = GameController.altitudeAt (new GameVertex (x, y));
        // Altitude is negated because the camera looks along +z (NORMAL is 0, 0, -1), so higher
        // ground sits closer to the camera.
        points.Add (new Vector3 (x, y, -(z)));
      }
    }
    // Each grid cell gets two triangles, and the point index is i * GRIDE_SIZE + j.
    for (int i = 0; i < Constants.GRIDE_SIZE - 1; i++) {
      for (int j = 0; j < Constants.GRIDE_SIZE - 1; j++) {
        indices.Add (i * Constants.GRIDE_SIZE + j);
        indices.Add (i * Constants.GRIDE_SIZE + j + 1);
        indices.Add ((i + 1) * Constants.GRIDE_SIZE + j);

        indices.Add ((i + 1) * Constants.GRIDE_SIZE + j + 1);
        indices.Add ((i + 1) * Constants.GRIDE_SIZE + j);
        indices.Add (i * Constants.GRIDE_SIZE + j + 1);
      }
    }
    Mesh mesh = new Mesh ();
    mesh.vertices = points.ToArray ();
    mesh.triangles = indices.ToArray ();
    mesh.RecalculateNormals ();
    filter.mesh = mesh;
  }
}

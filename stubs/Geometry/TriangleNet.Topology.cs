// Stand-in for the TriangleNet library (mesh triangle), handing the triangulation to NetTopologySuite.
using TriangleNet.Geometry;

namespace TriangleNet.Topology
{
  // Vertices are in counter-clockwise order.
  public class Triangle
  {
    private Vertex[] vertices;

    public Triangle (Vertex v0, Vertex v1, Vertex v2)
    {
      vertices = new Vertex[] { v0, v1, v2 };
    }

    public Vertex GetVertex (int index)
    {
      return vertices[index];
    }
  }
}

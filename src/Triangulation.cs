/*
 * Turns map polygons into triangles with Triangle.NET, meshing each disjoint piece of the sliced
 * polygon separately and taking mesh corners in reverse order, 2, 1, 0. triangulateForDisplay
 * returns index and vertex lists for rendering. triangulateForTerrain fills shared sets with
 * vertices, segments and triangles and links them both ways, giving the adjacency that pathfinding
 * walks.
 */
using System.Collections.Generic;

using UnityEngine;

using TriangleNet.Geometry;
using TriangleNet.Meshing;

public abstract class Triangulation
{

	public static void triangulateForDisplay(GamePolygon polygon,
		float z,
		out List<int> outIndices,
		out List<Vector3> outVertices)
	{
		Set<Triangle> triangleSet = new Set<Triangle>();
		Set<GameVertex> gVertexSet = new Set<GameVertex>();

		QualityOptions opt = new QualityOptions();

		foreach(CheesePolygon p in polygon.getSlicedPolygon().getDisjointCheesePolygons())
		{
			IMesh mesh = ExtensionMethods.Triangulate(p.toNetPoly(), opt);

			foreach(TriangleNet.Topology.Triangle t in mesh.Triangles)
			{
				GameVertex p0 = new GameVertex(Converter.netVertexToVector(t.GetVertex(2)));
				GameVertex p1 = new GameVertex(Converter.netVertexToVector(t.GetVertex(1)));
				GameVertex p2 = new GameVertex(Converter.netVertexToVector(t.GetVertex(0)));

				// Corners go through getUnique so that repeated positions resolve to entries of
				// gVertexSet, which the index lookup below relies on.
				p0 = gVertexSet.getUnique(p0);
				p1 = gVertexSet.getUnique(p1);
				p2 = gVertexSet.getUnique(p2);

				triangleSet.add(new Triangle(p0, p1, p2));
			}
		}

		outIndices = new List<int>();

		List<GameVertex> vertices = gVertexSet.toList();
		outVertices = vertices.ConvertAll<Vector3>(x => x.getVector());

		foreach(Triangle t in triangleSet)
		{
			// IndexOf searches the vertex list linearly for each corner; the indices match
			// outVertices because both come from the same toList result.
			outIndices.Add(vertices.IndexOf(t[0]));
			outIndices.Add(vertices.IndexOf(t[1]));
			outIndices.Add(vertices.IndexOf(t[2]));
		}
	}




	public static void triangulateForTerrain(MapPolygon polygon,
		Set<TerrainVertex> terrainVertices,
		Set<TerrainSegment> terrainSegments,
		Set<TerrainTriangle> terrainTriangles)
	{
		QualityOptions opt = new QualityOptions();
		// Terrain meshes cap triangle area at 4e6 and ask for a minimum angle of 34 degrees.
		opt.MaximumArea = 4e6;
		opt.MinimumAngle = 34;

		foreach(CheesePolygon p in polygon.getSlicedPolygon().getDisjointCheesePolygons())
		{
			IMesh mesh = ExtensionMethods.Triangulate(p.toNetPoly(), opt);

			foreach(TriangleNet.Topology.Triangle t in mesh.Triangles)
			{
				TerrainVertex p0 = new TerrainVertex(Converter.netVertexToVector(t.GetVertex(2)));
				TerrainVertex p1 = new TerrainVertex(Converter.netVertexToVector(t.GetVertex(1)));
				TerrainVertex p2 = new TerrainVertex(Converter.netVertexToVector(t.GetVertex(0)));

				p0 = terrainVertices.getUnique(p0);
				p1 = terrainVertices.getUnique(p1);
				p2 = terrainVertices.getUnique(p2);

				TerrainSegment s01 = new TerrainSegment(p0, p1);
				TerrainSegment s12 = new TerrainSegment(p1, p2);
				TerrainSegment s20 = new TerrainSegment(p2, p0);

				s01 = terrainSegments.getUnique(s01);
				s12 = terrainSegments.getUnique(s12);
				s20 = terrainSegments.getUnique(s20);

				// Each triangle carries its polygon's terrain, whose altitude PathConstraints
				// reads.
				TerrainTriangle triangle = new TerrainTriangle(p0, p1, p2, polygon.getTerrain());

				// Each vertex links its two edges, the triangle its three edges, and each edge the
				// triangle, so an edge reached again through getUnique collects every triangle
				// touching it.
				p0.link(s01);
				p0.link(s20);

				p1.link(s01);
				p1.link(s12);

				p2.link(s12);
				p2.link(s20);

				triangle.link(s01);
				triangle.link(s12);
				triangle.link(s20);

				s01.link(triangle);
				s12.link(triangle);
				s20.link(triangle);

				terrainTriangles.add(triangle);
			}
		}
	}

}

/*
 * Finds a unit's route across the terrain triangle mesh. findPath resets per-triangle search
 * fields, locates the start and end triangles, then expands triangles best-first by distance to
 * the destination under the unit's path constraints, leaving a previous link on each.
 * findBasicPath turns those links into one point per crossed edge, and ecremage and then
 * removeZigZags drop points that can be skipped. The result is a Path in meters, or null if either
 * point or the route is not found.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public abstract class PathFinding
{
	public static Path findPath(DeployedUnit unit, Vertex endMeterVertex)
	{
		GameVertex start = Converter.metersToGameCoo(unit.getPosition());
		GameVertex end = Converter.metersToGameCoo(endMeterVertex);
		Segment straightLine = new Segment(start, end);
		PathConstraints constraints = unit.getClass().getPathConstraints();

		TerrainTriangle startTriangle = null;
		TerrainTriangle endTriangle = null;

		// On commence par nettoyer les triangles en enlevant tout les path
		Set<TerrainTriangle> triangles = GameController.getTerrainTriangles();
		// The search state is stored on the shared triangles, so it is reset before each search
		// and two searches cannot run on them at once.
		foreach(TerrainTriangle t in triangles)
		{
			t.previous = null;
			t.weight = double.MaxValue;
			t.processed = false;

			if(t.isPointInside(start))
			{
				startTriangle = t;
			}

			if(t.isPointInside(end))
			{
				endTriangle = t;
			}
		}

		// Vérification des cas court-circuit
		if(startTriangle == null)
		{
			Debug.LogWarning("Start point not in a triangle");
			return null;
		}
		if(endTriangle == null)
		{
			Debug.LogWarning("End point not in a triangle");
			return null;
		}

		// Démarrage de l'algorithme
		LinkedList<TerrainTriangle> horizon = new LinkedList<TerrainTriangle>();
		// horizon stays sorted by ascending weight, so its first node is always the queued
		// triangle nearest the destination.
		horizon.AddFirst(startTriangle);

		bool found = false;

		while(horizon.Count != 0 && !found)
		{
			TerrainTriangle current = horizon.First.Value;
			horizon.RemoveFirst();

			// A triangle can be queued again when its weight drops; later copies are skipped here.
			if(current.processed)
			{
				continue;
			}

			current.processed = true;

			if(current == endTriangle)
			{
				found = true;
				break;
			}

			List<TerrainTriangle> neighborgs = current.getNeighborgs();
			for(int i=0; i<neighborgs.Count; i++)
			{
				TerrainTriangle neighborg = neighborgs[i];
				// Si pas visité
				if(!neighborg.processed && constraints.canGoThrough(neighborg))
				{
					// The weight is only the triangle's distance to the end point, not the
					// distance travelled so far.
					double dist = getTriangleWeight(straightLine, neighborg);

					if(neighborg.weight > dist)
					{
						neighborg.weight = dist;
						neighborg.previous = current;
						// Inserting before the first heavier node keeps the order, with ties
						// placed after: weights [2, 5] plus 3 give [2, 3, 5].
						if(horizon.Count > 0)
						{
							bool inserted = false;
							LinkedListNode<TerrainTriangle> n = horizon.First;
							do
							{
								if(n.Value.weight > dist)
								{
									horizon.AddBefore(n, neighborg);
									inserted = true;
								}
								n = n.Next;
							}while(n != null && !inserted);

							if(!inserted)
							{
								horizon.AddLast(neighborg);
							}
						}
						else
						{
							horizon.AddFirst(neighborg);
						}
					}
				}
			}
		}

		if(!found)
		{
			Debug.LogWarning("Path Not found");
			return null;
		}

		List<Segment> sharedEdges;
		List<GameVertex> vertices = findBasicPath(start, end, startTriangle, endTriangle, out sharedEdges);

		return new Path(removeZigZags(ecremage(vertices, sharedEdges)));
	}

	private static double getTriangleWeight(Segment straightLine, TerrainTriangle t)
	{
		return t.minDistanceTo(straightLine.getSecondPoint());
	}

	/// <summary>
	/// Follows previous links from the end triangle back to the start, inserting each point at the
	/// front so the list runs start to end. On a crossed edge, the point is where the straight
	/// start–end line crosses it, or else the edge point nearest the point placed after it. A
	/// corner-only contact adds that corner as a zero-length edge.
	/// </summary>
	private static List<GameVertex> findBasicPath(GameVertex start, GameVertex end, TerrainTriangle startTriangle, TerrainTriangle endTriangle, out List<Segment> sharedEdges)
	{
		Segment straightLine = new Segment(start, end);
		List<GameVertex> vertices = new List<GameVertex>();
		sharedEdges = new List<Segment>();

		TerrainTriangle triangle = endTriangle;

		vertices.Add(end);
		GameVertex pNext = end;

		do
		{
			TerrainTriangle previousTriangle = triangle.previous;
			if(previousTriangle != null)
			{
				Segment edge = previousTriangle.edgeShared(triangle);
				GameVertex pCourante;
				if(edge == null) //Pas d'arête mais un point en commun
				{
					previousTriangle.vertexShared(triangle, out pCourante);
					sharedEdges.Add(new Segment(pCourante, pCourante));
				}
				else
				{
					GameVertex pEdge = edge.closestPointTo(straightLine);
					if(edge.intersect(straightLine))
						pCourante = pEdge;
					else
						pCourante = edge.closestPointTo(pNext);

					sharedEdges.Add(edge);
				}
				vertices.Insert(0, pCourante);
				pNext = pCourante;
			}
			else
			{
				vertices.Insert(0, start);
			}
			triangle = previousTriangle;

		}while(triangle != null);

		return vertices;
	}

	/// <summary>
	/// Edits the given list in place: a middle point is removed when the segment joining its
	/// neighbours hits no sliced map polygon, and the same index is then retried. A, B, C with A–C
	/// clear becomes A, C.
	/// </summary>
	private static List<GameVertex> removeZigZags(List<GameVertex> list)
	{
		List<GameVertex> result = list;

		if(result.Count < 3)
			return result;

		int i = 1;

		while(i < result.Count-1)
		{
			Segment line = new Segment(result[i-1], result[i+1]);

			bool intersected = false;
			foreach(MapPolygon poly in GameController.getMap())
			{
				if(poly.getSlicedPolygon().intersect(line))
				{
					intersected = true;
					break;
				}
			}
			//Si on est pas intersecté, on ecremme
			if(!intersected)
			{
				result.RemoveAt(i);
			}
			//Sinon, on passe
			else
			{
				i++;
			}
		}

		return result;
	}

	private static List<GameVertex> ecremage(List<GameVertex> list, List<Segment> sharedEdges)
	{
		List<GameVertex> result = new List<GameVertex>();

		// Reversed in place, which also changes the caller's list, so that sharedEdges[j-1] is the
		// edge that point j lies on, in start-to-end order.
		sharedEdges.Reverse();
		List<GameVertex> pointList = list;
		List<bool> deleted = new List<bool>();
		List<Tuple<int, double>> scores = new List<Tuple<int, double>>();
		deleted.Add(false);
		scores.Add(new Tuple<int, double>(0, 0));
		for(int i = 1; i < pointList.Count-1; i++)
		{
			deleted.Add(false);
			// A middle point scores the angle between the directions to its neighbours, clamped
			// into the Acos domain: near pi when almost straight and near zero at a sharp turn.
			// Endpoints score 0.
			scores.Add(new Tuple<int, double>(i, Math.Acos(Math.Clamp(Segment.dot((pointList[i-1] - pointList[i]).getValue().normalized, (pointList[i+1] - pointList[i]).getValue().normalized), -1f, 1f))));
		}
		deleted.Add(false);
		scores.Add(new Tuple<int, double>(pointList.Count-1, 0));


		scores = scores.OrderByDescending(x => x._2).ToList();

		bool done = false;

		while(!done)
		{
			done = true;
			for(int i = 0; i < scores.Count; i++)
			{
				int index = scores[i]._1;
				// Each tried entry is removed for good, so a point refused now is not retried
				// later; after a deletion the scan restarts from the straightest remaining point.
				scores.RemoveAt(i--);
				if(index <= 0 || index >= pointList.Count-1)
					continue;

				int left = index-1;
				for(int j = index-1; j >= 0; j--)
				{
					if(!deleted[j])
					{
						left = j;
						break;
					}
				}

				int right = index+1;
				for(int j = index+1; j < pointList.Count; j++)
				{
					if(!deleted[j])
					{
						right = j;
						break;
					}
				}

				Segment seg = new Segment(pointList[left], pointList[right]);

				bool ok = true;
				// A point is dropped only if the segment between its nearest kept neighbours still
				// crosses the shared edge of every point between them.
				for(int j = left+1; j < right; j++)
				{
					if(!sharedEdges[j-1].intersect(seg))
						ok = false;
				}
				if(ok)
				{
					deleted[index] = true;
					done = false;
					break;
				}
			}
		}

		for(int i = 0; i < pointList.Count; i++)
		{
			if(!deleted[i])
			{
				result.Add(pointList[i]);
			}
		}

		return result;
	}

}

/*
 * Ordered route of waypoints in a linked list, consumed from the front with getNextWaypoint and
 * removeFirstWaypoint and extendable at either end. A path is built from pathfinding vertices
 * converted to meters, or waypoint by waypoint when read from a buffer. isOutdated reports whether
 * any waypoint has moved too far.
 */
using System.Collections.Generic;
using UnityEngine;

public class Path
{
	private LinkedList<Waypoint> path;
	private List<Waypoint> endWaypoints;

	public Path()
	{
		this.path = new LinkedList<Waypoint>();
	}

	public Path(List<GameVertex> vertices)
	{
		this.path = new LinkedList<Waypoint>();
		foreach(GameVertex v in vertices)
		{
			this.path.AddLast(new StaticWaypoint(Converter.gameCooToMeters(v, 0)));
		}
	}

	public void addStartWaypoints(List<Waypoint> waypoints)
	{
		// Reversing and then pushing each waypoint to the front keeps the given order: [a, b] is
		// pushed as b then a, so the path starts a, b. The caller's list stays reversed.
		waypoints.Reverse();
		foreach(Waypoint w in waypoints)
		{
			this.path.AddFirst(w);
		}
	}

	public void addEndWaypoint(Waypoint waypoint)
	{
		// Replaces the last waypoint instead of appending after it; RemoveLast throws on an empty
		// path.
		this.path.RemoveLast();
		this.path.AddLast(waypoint);
		this.endWaypoints = new List<Waypoint>();
		this.endWaypoints.Add(waypoint);
	}

	public void addEndWaypoints(List<Waypoint> waypoints)
	{
		this.path.RemoveLast();
		foreach(Waypoint w in waypoints)
		{
			this.path.AddLast(w);
		}
		this.endWaypoints = new List<Waypoint>();
		this.endWaypoints.AddRange(waypoints);
	}

	public void addWaypoint(Waypoint waypoint)
	{
		this.path.AddLast(waypoint);
	}

	public Waypoint getNextWaypoint()
	{
		return this.path.First.Value;
	}

	public void removeFirstWaypoint()
	{
		this.path.RemoveFirst();
	}

	public int size()
	{
		return this.path.Count;
	}

	public List<Waypoint> getEndWaypoints()
	{
		return this.endWaypoints;
	}

	public bool isOutdated()
	{
		foreach(Waypoint w in this.path)
		{
			if(w.isTooFar())
				return true;
		}
		return false;
	}

	public void debugDisplay()
	{
		Waypoint previous = null;
		bool first = true;
		foreach(Waypoint w in this.path)
		{
			if(!first)
			{
				Debug.DrawLine(previous.getVertex().getVector(), w.getVertex().getVector(), Color.red, 2);
			}
			first = false;
			previous = w;
		}
	}

	public List<Waypoint> toList()
	{
		List<Waypoint> list = new List<Waypoint>();
		foreach(Waypoint w in this.path)
		{
			list.Add(w);
		}
		return list;
	}
}

using UnityEngine;

/// <summary>
/// Shared tuning values. Distances are in meters unless stated otherwise.
/// </summary>
public abstract class Constants{
  protected Constants (){}

	//Given in meters, make sure to keep 9+ for reliability.
	public static readonly float MAX_DISTANCE_IN_CONTOUR = 9;

	//Size of VolumeTerrain (NOT ACTUAL TERRAIN)
	public static readonly int GRIDE_SIZE = 5;

	//How close a vertex of the actual terrain must be to our straight (slower) triangle, in order for us to use it instead.
	public static readonly float MAX_DISTANCE_SLOPE = 10000;

	//How far we can get from the correct path as a vehicle.
	public static readonly float MAX_DISTANCE_WAYPOINTS = 10000;

	//Direction that faces directly at camera.
	public static Vector3 NORMAL = new Vector3 (0, 0, -1);
	public static Vector ZERO = new Vector (0, 0, 0);


	//Constants for camera speed
	public static readonly float ZOOM_SPEED = .9f;
	public static readonly float CAMERA_SPEED = 10;

	//Length of ship's direction-line. (NOT actual length. That changes with zoom.)
	public static readonly float DIRECTION_LENGTH = 50;

	public static readonly int BUFFER_SIZE = 1024;
}

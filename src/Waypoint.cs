/// <summary>
/// Base for path points that give a position and report staleness.
/// </summary>
public abstract class Waypoint
{
	protected Waypoint()
	{
	}

	public abstract Vertex getVertex();

	public abstract bool isTooFar();

	public abstract void resetInfo();
}

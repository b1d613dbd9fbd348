/// <summary>
/// Waypoint fixed at one position; it is never too far and has nothing to reset.
/// </summary>
public class StaticWaypoint : Waypoint
{
	private Vertex vertex;

	public StaticWaypoint(Vertex vertex)
	{
		this.vertex = vertex;
	}

	public override Vertex getVertex()
	{
		return this.vertex;
	}

	public override bool isTooFar()
	{
		return false;
	}

	public override void resetInfo()
	{
	}
}

/// <summary>
/// Waypoint that follows a target unit's live position; it is too far once the target has moved
/// beyond Constants.MAX_DISTANCE_WAYPOINTS from the position saved at creation or at the last
/// resetInfo.
/// </summary>
public class UnitWaypoint : Waypoint
{
	private Vertex oldPosition;
	private DeployedUnit target;

	public UnitWaypoint(DeployedUnit target)
	{
		this.oldPosition = target.getPosition();
		this.target = target;
	}

	public override Vertex getVertex()
	{
		return this.target.getPosition();
	}

	public override bool isTooFar()
	{
		return this.oldPosition.distance(this.getVertex()) > Constants.MAX_DISTANCE_WAYPOINTS;
	}

	public override void resetInfo()
	{
		this.oldPosition = this.target.getPosition();
	}

	public DeployedUnit getTarget()
	{
		return this.target;
	}
}

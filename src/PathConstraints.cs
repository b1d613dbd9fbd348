/// <summary>
/// Decides whether a unit may enter a terrain triangle: air units may go anywhere, sea units below
/// altitude zero, and land units at zero or above.
/// </summary>
public class PathConstraints
{
	private bool air;
	private bool sea;
	private bool land;

	public PathConstraints(bool air, bool sea, bool land)
	{
		this.air = air;
		this.sea = sea;
		this.land = land;
	}

	public bool canGoThrough(TerrainTriangle triangle)
	{
		if(this.air)
			return true;

		if(triangle.getTerrain().getAltitude() < 0 && this.sea)
			return true;

		if(triangle.getTerrain().getAltitude() >= 0 && this.land)
			return true;

		return false;
	}
}

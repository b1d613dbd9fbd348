/// <summary>
/// A polygon of the game, kept as a SlicedPolygon.
/// </summary>
public abstract class GamePolygon
{
  protected SlicedPolygon slicedPolygon;

  protected GamePolygon (SlicedPolygon slicedPolygon)
  {
    this.slicedPolygon = slicedPolygon;
  }

  public SlicedPolygon getSlicedPolygon ()
  {
    return slicedPolygon;
  }
}

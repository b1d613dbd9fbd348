// Stand-in for the old Clipper library's point type (ClipperLib): only what the game calls.
// The clipping itself is done by the Clipper2 package.
namespace ClipperLib
{
  public struct IntPoint
  {
    public long X;
    public long Y;

    public IntPoint (double x, double y)
    {
      X = (long)System.Math.Round (x);
      Y = (long)System.Math.Round (y);
    }
  }
}

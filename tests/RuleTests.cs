/*
 * Unit tests for the game's rules, run against the single world that World loads. They cover
 * packet buffers round-tripping paths and strings, segment and triangle geometry, polygon
 * difference, tolerant deduplication in Set, missile counting across launchers and one movement
 * step. Most tests build their own inputs. The waypoint test targets an already loaded unit, and
 * the launcher test reaches private module lists through World.field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

public class RuleTests
{
  /// <summary>
  /// Touching World runs its static constructor, which builds the scene once; load itself does
  /// nothing.
  /// </summary>
  public RuleTests ()
  {
    World.load ();
  }

  [Fact]
  public void bufferCarriesAPathWithBothKindsOfWaypoint ()
  {
    // Needs at least two loaded units. The read side must resolve the unit waypoint back to this
    // very instance, hence Assert.Same rather than equality.
    DeployedUnit target = World.units [1];
    Path path = new Path ();
    path.addWaypoint (new StaticWaypoint (new Vertex (1.5, -2, 3)));
    path.addWaypoint (new UnitWaypoint (target));
    Buffer written = new Buffer (PacketCode.changePathAndPos);
    written.writePath (path);
    written.writeString ("fire 1 skimmer");

    // Reading starts at the packet code the constructor wrote, so values come back in write order:
    // code, path, then string.
    Buffer read = new Buffer (written.getArray ());
    Assert.Equal (PacketCode.changePathAndPos, (PacketCode)read.readInt ());
    List<Waypoint> waypoints = read.readPath ().toList ();
    Assert.Equal (new Vertex (1.5, -2, 3), Assert.IsType<StaticWaypoint> (waypoints [0]).getVertex ());
    Assert.Same (target, Assert.IsType<UnitWaypoint> (waypoints [1]).getTarget ());
    Assert.Equal ("fire 1 skimmer", read.readString ());
  }

  [Fact]
  public void bufferRefusesAStringLongerThanWhatIsLeft ()
  {
    Buffer written = new Buffer (PacketCode.Message);
    // Only a length prefix of 600 is written, with no characters after it, so readString is
    // expected to throw rather than read past the array.
    written.writeInt (600);
    Buffer read = new Buffer (written.getArray ());
    read.readInt ();
    Assert.Throws<ArgumentOutOfRangeException> (() => read.readString ());
  }

  [Fact]
  public void segmentsIntersectInclusivelyAndMeasureDistances ()
  {
    Segment s = new Segment (new GameVertex (0, 0), new GameVertex (10, 0));
    Assert.True (s.intersect (new Segment (new GameVertex (5, -5), new GameVertex (5, 5))));
    // Touching at the shared endpoint (10,0) counts as an intersection.
    Assert.True (s.intersect (new Segment (new GameVertex (10, 0), new GameVertex (20, 5))));
    Assert.False (s.intersect (new Segment (new GameVertex (0, 2), new GameVertex (10, 3))));
    // This segment rises from y=2 to y=3 above the x axis, so its nearest approach is 2, at x=0.
    Assert.Equal (2, s.distanceTo (new Segment (new GameVertex (0, 2), new GameVertex (10, 3))), 4);
    // The segment from (3,5) to (5,-5) crosses y=0 at x=4.
    Assert.Equal (new GameVertex (4, 0), s.closestPointTo (new Segment (new GameVertex (3, 5), new GameVertex (5, -5))));
    // (14,3) projects past the end at x=10, so it clamps to (10,0), and the distance is
    // sqrt(16+9)=5.
    Assert.Equal (new GameVertex (10, 0), s.closestPointTo (new GameVertex (14, 3)));
    Assert.Equal (5, s.distanceTo (new GameVertex (14, 3)), 4);
    Segment reversed = new Segment (new GameVertex (10, 0), new GameVertex (0, 0));
    // Equality ignores direction, and the hash code must agree for reversed segments to match in
    // hashed collections.
    Assert.True (s.Equals (reversed));
    Assert.Equal (s.GetHashCode (), reversed.GetHashCode ());
  }

  [Fact]
  public void trianglesTellInsideInEitherWindingAndTheirSharedEdge ()
  {
    GameVertex a = new GameVertex (0, 0), b = new GameVertex (10, 0), c = new GameVertex (0, 10), d = new GameVertex (10, 10);
    // a,b,c runs counter-clockwise and c,d,b clockwise, so isPointInside is checked in both
    // windings.
    Triangle ccw = new Triangle (a, b, c);
    Triangle cw = new Triangle (c, d, b);
    Assert.True (ccw.isPointInside (new GameVertex (2, 2)));
    Assert.True (cw.isPointInside (new GameVertex (8, 8)));
    Assert.False (ccw.isPointInside (new GameVertex (8, 8)));
    Assert.True (ccw.edgeShared (cw).Equals (new Segment (b, c)));
    // This triangle has no vertex in common with ccw, so edgeShared gives null.
    Assert.Null (ccw.edgeShared (new Triangle (d, new GameVertex (20, 10), new GameVertex (20, 0))));
    // (-1,5) lies 1 to the left of edge a–c, which runs along x=0.
    Assert.Equal (1, ccw.minDistanceTo (new GameVertex (-1, 5)), 4);
  }

  [Fact]
  public void differenceLeavesAHoleWhereTheUpperPolygonLies ()
  {
    SlicedPolygon sea = square (0, 100);
    SlicedPolygon island = square (40, 60);
    SlicedPolygon cut = sea.difference (1, new List<SlicedPolygon> { sea, island });
    Assert.False (cut.isPointInside (new GameVertex (50, 50)));
    Assert.True (cut.isPointInside (new GameVertex (20, 50)));
    Assert.Equal (10000, cut.distanceTo (new GameVertex (50, 50)), 1);
    // The segment from (20,50) to (50,50) crosses the hole's border at x=40.
    Assert.True (cut.intersect (new Segment (new GameVertex (20, 50), new GameVertex (50, 50))));
    // The hole leaves the sea in one piece.
    Assert.Single (cut.getDisjointCheesePolygons ());
  }

  /// <summary>
  /// Builds an axis-aligned square from (from,from) to (to,to), with corners listed
  /// counter-clockwise, and returns its sliced form.
  /// </summary>
  private static SlicedPolygon square (float from, float to)
  {
    ContourBuilder builder = new ContourBuilder ();
    builder.addVertex (new GameVertex (from, from));
    builder.addVertex (new GameVertex (to, from));
    builder.addVertex (new GameVertex (to, to));
    builder.addVertex (new GameVertex (from, to));
    return new MapPolygon (builder.build (), null).getSlicedPolygon ();
  }

  [Fact]
  public void setGivesBackTheLooselyEqualVertexAndTheReversedSegment ()
  {
    Set<TerrainVertex> vertices = new Set<TerrainVertex> ();
    TerrainVertex v = vertices.getUnique (new TerrainVertex (10.1, 5.2));
    // (10.3,5.1) resolves to the instance stored for (10.1,5.2), so vertex equality has a
    // tolerance.
    Assert.Same (v, vertices.getUnique (new TerrainVertex (10.3, 5.1)));
    TerrainVertex w = vertices.getUnique (new TerrainVertex (20, 5));
    Assert.NotSame (v, w);
    TerrainVertex a = new TerrainVertex (30.4, 5), b = new TerrainVertex (30.6, 5);
    // The two points are 0.2 apart and may fall on either side of that tolerance; whichever way,
    // their hash codes must match exactly when Equals holds.
    Assert.Equal (a.GetHashCode () == b.GetHashCode (), a.Equals (b));

    Set<TerrainSegment> segments = new Set<TerrainSegment> ();
    TerrainSegment s = segments.getUnique (new TerrainSegment (v, w));
    // Swapped endpoints resolve to the same stored segment.
    Assert.Same (s, segments.getUnique (new TerrainSegment (w, v)));
    // Only v and w were ever added, and in that order.
    Assert.Equal (new List<TerrainVertex> { v, w }, vertices.toList ());
  }

  [Fact]
  public void canFireCountsMissilesOverEveryLauncher ()
  {
    Class skimmer = GameController.classFromUniqueName ("Skimmer");
    JObject json = JObject.Parse ("{ 'id': 99, 'name': 'Cruiser', 'sprite': 1, 'country': 1, 'modules': ['steel_hull', 'missile_launcher', 'gas_turbine', 'missile_launcher'] }");
    DeployedUnit cruiser = new DeployedUnit (new Class (json, ClassType.Ship), new Vertex (100000, -100000, 0));
    UnitModules modules = (UnitModules)World.field (typeof(Unit), "modules", cruiser);
    List<Tuple<Module, ModuleData>> launchers = ((List<Tuple<Module, ModuleData>>)World.field (typeof(UnitModules), "modules", modules)).Where (t => t._1 is LauncherModule).ToList ();
    // One skimmer goes in through the unit and the other straight into the second launcher.
    // canFire therefore has to sum across launchers: 2 passes, 3 fails, and a Frigate, which was
    // never loaded, fails even for 1.
    cruiser.addReadyToLaunch (new StoredUnit (skimmer, cruiser));
    ((LauncherModuleData)launchers [1]._2).addReadyToLaunch (new StoredUnit (skimmer, cruiser));
    Assert.True (cruiser.canFire (skimmer, 2));
    Assert.False (cruiser.canFire (skimmer, 3));
    Assert.False (cruiser.canFire (GameController.classFromUniqueName ("Frigate"), 1));
  }

  [Fact]
  public void moveSnapsOntoAWaypointWithinOneStepAndHeadsDueWest ()
  {
    DeployedUnit ship = new DeployedUnit (GameController.classFromUniqueName ("Frigate"), new Vertex (100000, -100000, 0));
    Path path = new Path ();
    // The waypoint is 1000 west of the start. After one move(100) the ship is expected to sit
    // exactly on it, facing π, with its path cleared.
    path.addWaypoint (new StaticWaypoint (new Vertex (99000, -100000, 0)));
    ship.setPath (path);
    ship.move (100);
    Assert.Equal (Math.PI, ship.getAngle (), 5);
    Assert.Equal (new Vertex (99000, -100000, 0), ship.getPosition ());
    Assert.Null (ship.getPath ());
    // The two vectors point in opposite directions, so the angle's magnitude is π whatever its
    // sign.
    Assert.Equal (Math.PI, Math.Abs (new Vector (1, 4, 0).angle (new Vector (-1, -4, 0))), 5);
  }
}

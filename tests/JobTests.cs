/*
 * Runs the game through whole scenarios. xUnit builds a new instance per test, so World.load runs
 * before each one. Tests act through World helpers for clicks, selection and logs, and run frames
 * with Engine.step. They cover terrain and altitude, selection, moves and targets, fire orders,
 * packet decoding through NetworkManager's private decode, the server list and zoom. The static
 * settings they change, Time.deltaTime and onClientStart, are set back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class JobTests
{
  public JobTests ()
  {
    World.load ();
  }

  /// <summary>
  /// The first two loaded units; the selection test expects them to be named Frigate and Corvette.
  /// </summary>
  private static DeployedUnit frigate { get { return World.units [0]; } }

  private static DeployedUnit corvette { get { return World.units [1]; } }

  [Fact]
  public void worldLoadsWithTerrainShipsAndStoredMissile ()
  {
    GameController game = World.game;
    List<TerrainTriangle> triangles = GameController.getTerrainTriangles ().toList ();
    Assert.Equal (3, GameController.getMap ().Count);
    foreach (MapPolygon polygon in GameController.getMap ())
      Assert.Contains (triangles, t => t.getTerrain () == polygon.getTerrain ());
    // Exactly three scene objects must show a mesh: an enabled renderer with at least one
    // triangle.
    Assert.Equal (3, Engine.sceneObjects ().Count (o => o.GetComponent<MeshRenderer> () != null && o.GetComponent<MeshRenderer> ().enabled && o.GetComponent<MeshFilter> ().mesh.triangles.Length > 0));
    // The sea and the island share their border edges, so triangles link across polygons.
    Assert.Contains (triangles, t => t.getTerrain ().getAltitude () < 0 && t.getNeighborgs ().Any (n => n.getTerrain () != t.getTerrain ()));
    // Both ships, converted from meters to game coordinates, must lie in triangles below altitude
    // 0.
    foreach (DeployedUnit ship in World.units.Take (2))
      Assert.Contains (triangles, t => t.getTerrain ().getAltitude () < 0 && t.isPointInside (Converter.metersToGameCoo (ship.getPosition ())));
    // The only object with a disabled renderer is read as the grid; its largest x and y must equal
    // maxX and maxY.
    Vector3[] grid = Engine.sceneObjects ().Single (o => o.GetComponent<MeshRenderer> () != null && !o.GetComponent<MeshRenderer> ().enabled).GetComponent<MeshFilter> ().mesh.vertices;
    Assert.Equal (new Vector2 (GameController.maxX, GameController.maxY), new Vector2 (grid.Max (v => v.x), grid.Max (v => v.y)));
  }

  [Fact]
  public void altitudeIsTheTerrainsOrBlendedTowardTheNextHigher ()
  {
    // Along y = -500 the altitude climbs from -100 at x 100 through -50 at 295, 0 at 350 and 50 at
    // 415 to 100 at 500. The values at x 500 and at (-50, 50) are compared exactly, the rest to
    // two decimals.
    Assert.Equal (100, GameController.altitudeAt (new GameVertex (500, -500)));
    Assert.Equal (0, GameController.altitudeAt (new GameVertex (350, -500)), 2);
    Assert.Equal (50, GameController.altitudeAt (new GameVertex (415, -500)), 2);
    Assert.Equal (-100, GameController.altitudeAt (new GameVertex (100, -500)), 2);
    Assert.Equal (-50, GameController.altitudeAt (new GameVertex (295, -500)), 2);
    Assert.Equal (-10000, GameController.altitudeAt (new GameVertex (-50, 50)));
  }

  [Fact]
  public void leftClicksSelectSwitchAndUnselect ()
  {
    // A left click on a selected unit unselects it, so this clears the starting selection. ToList
    // copies the selection because it changes inside the loop.
    foreach (DeployedUnit unit in World.selected.ToList ())
      World.click (0, World.at (unit));
    World.click (0, World.at (frigate));
    Assert.Equal (new[] { frigate }, World.selected);
    Assert.True (World.game.nonStaticUnitInfoPanel.activeSelf);
    // Exactly one toggle, switched on, with the unit name in its UnitName child.
    Toggle toggle = Assert.Single (World.game.nonStaticSelectedUnitsContent.GetComponentsInChildren<Toggle> ());
    Assert.True (toggle.isOn);
    Assert.Equal ("Frigate", toggle.transform.FindChild ("UnitName").GetComponent<Text> ().text);
    Assert.NotNull (GameController.getSprite (1, Visibility.Unknown, Relation.Ennemy));
    Assert.NotNull (GameController.getSelection (1, Visibility.Unknown, Relation.Ennemy));

    // Clicking another unit replaces the selection; clicking that unit again empties it.
    World.click (0, World.at (corvette));
    Assert.Equal (new[] { corvette }, World.selected);
    Assert.Equal ("Corvette", Assert.Single (World.game.nonStaticSelectedUnitsContent.GetComponentsInChildren<Text> ()).text);

    World.click (0, World.at (corvette));
    Assert.Empty (World.selected);
    Assert.False (World.game.nonStaticUnitInfoPanel.activeSelf);
  }

  [Fact]
  public void rightClickOnTheMapMovesRoundLandAndRefusesLand ()
  {
    World.select (frigate);
    World.click (1, new Vector2 (500, -900));
    // The route is the ship's position followed by each waypoint, in game coordinates. It must end
    // within 0.01 of the click, and no leg may cross a polygon of altitude 0 or more.
    List<GameVertex> points = new List<GameVertex> { Converter.metersToGameCoo (frigate.getPosition ()) };
    points.AddRange (frigate.getPath ().toList ().Select (w => Converter.metersToGameCoo (w.getVertex ())));
    Assert.True ((new Vector2 (500, -900) - (Vector2)points.Last ().getVector ()).magnitude < 0.01f);
    for (int i = 1; i < points.Count; i++)
      foreach (MapPolygon land in GameController.getMap ().Where (p => p.getTerrain ().getAltitude () >= 0))
        Assert.False (land.getSlicedPolygon ().intersect (new Segment (points [i - 1], points [i])));
    Assert.True (World.line (frigate, 2).enabled);

    Path path = frigate.getPath ();
    // (500, -500) is at altitude 100 according to the altitude test, so the refusal is logged and
    // the old Path is kept.
    Assert.Contains ("Unable to find path", World.log (() => World.click (1, new Vector2 (500, -500))));
    Assert.Same (path, frigate.getPath ());
  }

  [Fact]
  public void aShortMoveTurnsSpeedsUpAndStopsOnTheEnd ()
  {
    DeployedUnit ship = corvette;
    World.select (ship);
    Vector2 end = World.at (ship) - new Vector2 (25, 0);
    World.click (1, end);
    // Frames run until the path is cleared, at most 300000. At frame 2000, one 0.5 s frame must
    // move the ship by speed times 0.5, so a speed of 12 gives a 6 meter step.
    for (int i = 0; i < 300000 && ship.getPath () != null; i++) {
      Engine.step ();
      if (i == 2000) {
        Assert.True (ship.getcurrentSpeed () > 0);
        Vertex before = ship.getPosition ();
        Time.deltaTime = 0.5f;
        Engine.step ();
        // deltaTime is static, so the fixed step is restored.
        Time.deltaTime = Time.fixedDeltaTime;
        Assert.Equal (ship.getcurrentSpeed () * 0.5f, (ship.getPosition () - before).norm (), 2);
      }
    }
    Assert.Null (ship.getPath ());
    Assert.True ((end - World.at (ship)).magnitude < 0.01f);
    // The angle must end within 0.2 radians of π or -π, since its absolute value is compared.
    Assert.True (Math.Abs (Math.Abs (ship.getAngle ()) - Math.PI) < 0.2);
    Assert.False (World.line (ship, 2).enabled);
  }

  [Fact]
  public void rightClickOnAUnitTargetsIt ()
  {
    World.select (frigate);
    World.click (1, World.at (corvette));
    Assert.Same (corvette, frigate.getTarget ());
    LineRenderer targetLine = World.line (frigate, 1);
    Assert.True (targetLine.enabled);
    Assert.Equal (World.at (corvette), (Vector2)targetLine.GetPosition (1));
  }

  [Fact]
  public void typedFireOrderLaunchesTheStoredMissileAtTheTarget ()
  {
    Class skimmer = GameController.classFromUniqueName ("Skimmer");
    // One Skimmer can be fired before the order and none after it, so launching uses up the stock.
    Assert.True (frigate.canFire (skimmer, 1));
    World.select (frigate);
    World.click (1, World.at (corvette));
    int count = World.units.Count;
    World.game.nonStaticUnitCommandInput.GetComponent<InputField> ().text = "fire 1 skimmer";
    Input.buttonsDown.Add ("Submit");
    Assert.Contains ("The 1 Skimmer will be fired ASAP !", World.log (Engine.step));

    // The launch appends one unit, the missile, aimed at the corvette through both its target and
    // its last waypoint.
    DeployedUnit missile = World.units.Last ();
    Assert.Equal (count + 1, World.units.Count);
    Assert.Same (skimmer, missile.getClass ());
    Assert.Same (corvette, missile.getTarget ());
    Assert.Same (corvette, ((UnitWaypoint)missile.getPath ().toList ().Last ()).getTarget ());
    Assert.False (frigate.canFire (skimmer, 1));

    Path path = missile.getPath ();
    // Moving the corvette 20000 along x makes the next frame give the missile a new Path that
    // still ends on the corvette.
    corvette.setPosition (corvette.getPosition () + new Vector (20000, 0, 0));
    Engine.step ();
    Assert.NotSame (path, missile.getPath ());
    Assert.Same (corvette, ((UnitWaypoint)missile.getPath ().toList ().Last ()).getTarget ());
  }

  [Fact]
  public void fireOrdersThatCannotBeCarriedOutSayWhy ()
  {
    DeployedUnit ship = new DeployedUnit (GameController.classFromUniqueName ("Corvette"), new Vertex (100000, -100000, 0));
    // Replies for a corvette with no target, in order: unknown verb, missing count, count without
    // a name, unknown missile, missing target.
    Assert.Equal ("Wut ??", Decoder.decode (ship, "launch skimmer"));
    Assert.Equal ("Fire what Sir ?", Decoder.decode (ship, "fire"));
    Assert.Equal ("Can you specify what we have to fire Admiral ?", Decoder.decode (ship, "fire 2"));
    Assert.Equal ("The name of the missile could not be found", Decoder.decode (ship, "fire 2 torpedo"));
    Assert.Equal ("Fire on what Sir ????", Decoder.decode (ship, "fire skimmer"));
    ship.setTarget (frigate);
    // Uppercase FIRE still parses; with a target set, the missile stock is too small.
    Assert.Equal ("We don't have enough missiles Sir !", Decoder.decode (ship, "FIRE 1 Skimmer"));
  }

  [Fact]
  public void serverReadsClientRequestsAndClientReadsServerChanges ()
  {
    // decode is private and static, so reflection calls it. Each packet is read back through a new
    // Buffer over its bytes.
    MethodInfo decode = typeof(NetworkManager).GetMethod ("decode", BindingFlags.NonPublic | BindingFlags.Static);
    Buffer request = new Buffer (PacketCode.requestMovement);
    request.writeInt (corvette.getID ());
    request.writeVertex (new Vertex (650000, -850000, 0));
    decode.Invoke (null, new object[] { new Buffer (request.getArray ()) });
    // 650000 and -850000 meters give (650, -850) in game units, a division by 1000.
    Assert.Equal (new Vector2 (650, -850), (Vector2)Converter.metersToGameCoo (corvette.getPath ().toList ().Last ().getVertex ()).getVector ());

    Buffer order = new Buffer (PacketCode.requestOrder);
    order.writeInt (corvette.getID ());
    order.writeString ("fire 3 skimmer");
    Assert.Contains ("Log message : ", World.log (() => decode.Invoke (null, new object[] { new Buffer (order.getArray ()) })));

    Buffer change = new Buffer (PacketCode.changePathAndPos);
    change.writeInt (corvette.getID ());
    change.writeVertex (new Vertex (600000, -850000, 0));
    // Fields follow the order in which decode reads this code: ID, position, angle, path.
    change.writeFloat (1.5f);
    Path path = new Path ();
    path.addWaypoint (new StaticWaypoint (new Vertex (610000, -850000, 0)));
    change.writePath (path);
    decode.Invoke (null, new object[] { new Buffer (change.getArray ()) });
    Assert.Equal (new Vector2 (600, -850), World.at (corvette));
    Assert.Equal (1.5f, corvette.getAngle ());
    Assert.Equal (new Vertex (610000, -850000, 0), Assert.Single (corvette.getPath ().toList ()).getVertex ());
  }

  [Fact]
  public void aServerTheMasterListsIsShownWithItsConnectButton ()
  {
    MethodInfo decode = typeof(NetworkManager).GetMethod ("decode", BindingFlags.NonPublic | BindingFlags.Static);
    Buffer available = new Buffer (PacketCode.ServerAvailable);
    available.writeString ("127.0.0.7");
    available.writeInt (49611);
    decode.Invoke (null, new object[] { new Buffer (available.getArray ()) });

    Immortal immortal = new GameObject ("Immortal").AddComponent<Immortal> ();
    // Marked as started, so that its Start opens no connection to the master server.
    typeof(MonoBehaviour).GetField ("started", BindingFlags.NonPublic | BindingFlags.Instance).SetValue (immortal, true);
    // A private static flag, set only for this test and cleared in finally along with the object,
    // so other tests run without it.
    FieldInfo onClientStart = typeof(Immortal).GetField ("onClientStart", BindingFlags.NonPublic | BindingFlags.Static);
    onClientStart.SetValue (null, true);
    try {
      Engine.step ();
      // Engine.gui holds each GUI call as kind, rect and text. The address label, the port label
      // and the Connect button must share one y.
      Rect address = Assert.Single (Engine.gui, g => g.Item1 == "label" && g.Item3 == "127.0.0.7").Item2;
      Assert.Contains (Engine.gui, g => g.Item1 == "label" && g.Item3 == "49611" && g.Item2.y == address.y);
      Assert.Contains (Engine.gui, g => g.Item1 == "button" && g.Item3 == "Connect" && g.Item2.y == address.y);
    } finally {
      onClientStart.SetValue (null, false);
      UnityEngine.Object.Destroy (immortal.gameObject);
    }
  }

  [Fact]
  public void zoomScalesTheCameraAndEveryUnitAlike ()
  {
    float size = Camera.main.orthographicSize;
    float scale = World.objectOf (frigate).transform.localScale.x;
    Input.axes ["Zoom"] = 0.5f;
    Engine.step ();
    // The factor is 1 - 0.5 * ZOOM_SPEED. If that constant were 0.1, the factor would be 0.95 and
    // a size of 20 would become 19.
    float factor = 1 - 0.5f * Constants.ZOOM_SPEED;
    Assert.Equal (size * factor, Camera.main.orthographicSize, 3);
    foreach (DeployedUnit unit in World.units)
      Assert.Equal (scale * factor, World.objectOf (unit).transform.localScale.x, 3);
    // A unit made after the zoom starts at the zoomed scale.
    DeployedUnit later = new DeployedUnit (GameController.classFromUniqueName ("Frigate"), new Vertex (100000, -100000, 0));
    Assert.Equal (scale * factor, World.objectOf (later).transform.localScale.x, 3);
  }
}

/*
 * Loads the game's world once and offers helpers that read GameController's private state by
 * reflection and feed mouse input into the running game. The static constructor climbs from the
 * test binary's directory to the first folder that contains Assets and makes it the working
 * directory. It then builds the game scene and runs one engine step. With parallel tests disabled
 * for the assembly, the tests take turns using this one world, Input and the console.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// The game's world, loaded once through the example host's scene building (GameController's
/// statics grow on every load), with helpers to give it input as the host does.
/// </summary>
public static class World
{
  public static readonly GameController game;

  static World ()
  {
    string dir = AppContext.BaseDirectory;
    while (!Directory.Exists (System.IO.Path.Combine (dir, "Assets")))
      dir = System.IO.Path.GetDirectoryName (dir);
    Directory.SetCurrentDirectory (dir);
    game = Scenes.buildGame ();
    Engine.step ();
  }

  public static void load ()
  {
  }

  public static List<DeployedUnit> units { get { return (List<DeployedUnit>)World.field (typeof(GameController), "units"); } }

  public static List<DeployedUnit> selected { get { return (List<DeployedUnit>)World.field (typeof(GameController), "selectedUnits"); } }

  public static object field (Type type, string name, object from = null)
  {
    // Pass null as from for static fields. An unknown name makes GetField return null and GetValue
    // throw.
    return type.GetField (name, BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance).GetValue (from);
  }

  public static Vector2 at (DeployedUnit unit)
  {
    return Converter.metersToGameCoo (unit.getPosition ()).getVector ();
  }

  public static void click (int button, Vector2 point)
  {
    Input.mousePosition = Camera.main.WorldToScreenPoint (point);
    // Sets both the down and held flags, then steps the engine so the game handles the click.
    Input.mouseButtonDown [button] = Input.mouseButton [button] = true;
    Engine.step ();
  }

  public static void select (DeployedUnit unit)
  {
    // Skips the click when the unit is already selected.
    if (!selected.Contains (unit))
      click (0, at (unit));
  }

  public static string log (Action action)
  {
    TextWriter console = Console.Out;
    StringWriter writer = new StringWriter ();
    Console.SetOut (writer);
    try {
      action ();
    } finally {
      // The console is restored even if the action throws, but output is returned only when the
      // action succeeds.
      Console.SetOut (console);
    }
    return writer.ToString ();
  }

  public static GameObject objectOf (DeployedUnit unit)
  {
    return (GameObject)field (typeof(DeployedUnit), "gameObject", unit);
  }

  public static LineRenderer line (DeployedUnit unit, int index)
  {
    return objectOf (unit).GetComponentsInChildren<LineRenderer> () [index];
  }
}

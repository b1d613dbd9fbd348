/*
 * Runs the game headless from typed commands. Main registers and loads the "Menu" scene, and a
 * background thread queues each line from standard input. Meanwhile the main thread waits up to
 * one fixed step for a line and runs a frame whenever none arrives. Each line goes to run, which
 * sets Input, a GUI click or UI state for one command and then usually steps one frame so the game
 * sees it. The loop ends when input closes or when "quit" makes run return false.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays the engine's part: loads the first scene, runs frames in real time and turns each line
/// typed on standard input into the input of the next frame.
/// </summary>
public static class Program
{
  public static void Main ()
  {
    Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
    Scenes.register ();
    Engine.loadScene ("Menu");

    BlockingCollection<string> lines = new BlockingCollection<string> ();
    Thread reader = new Thread (() => {
      string line;
      while ((line = Console.ReadLine ()) != null)
        lines.Add (line);
      lines.CompleteAdding ();
    });
    reader.IsBackground = true;
    reader.Start ();

    while (!lines.IsCompleted) {
      string line;
      // Waits at most one fixed step (20 ms with fixedDeltaTime 0.02) for a line; when none comes
      // a frame runs, so the game keeps advancing in real time between commands.
      if (!lines.TryTake (out line, (int)(Time.fixedDeltaTime * 1000)))
        Engine.step ();
      else if (!run (line.Trim ().Split (' ')))
        return;
    }
  }

  private static bool run (string[] w)
  {
    GameController game = Engine.first<GameController> ();
    switch (w [0]) {
    case "server":
      Engine.first<Immortal> ().startServer ();
      break;
    case "client":
      Engine.first<Immortal> ().startClient ();
      break;
    case "left":
    case "right":
      mouseAt (number (w [1]), number (w [2]));
      int button = w [0] == "left" ? 0 : 1;
      // Marks the button as both pressed this frame and held, for the one frame stepped below.
      Input.mouseButtonDown [button] = Input.mouseButton [button] = true;
      break;
    case "drag":
      // The pointer rests at the start point for one frame with no button, then moves to the end
      // point with button 2 held for the next frame, so "drag 0 0 100 -100" costs two frames.
      mouseAt (number (w [1]), number (w [2]));
      Vector3 to = Camera.main.WorldToScreenPoint (new Vector3 (number (w [3]), number (w [4]), 0));
      Engine.step ();
      Input.mousePosition = to;
      Input.mouseButton [2] = true;
      break;
    case "axis":
      Input.axes [w [1]] = number (w [2]);
      break;
    case "toggle":
      // Toggle numbers count from 1 in the order show lists them, so "toggle 1" flips the first
      // toggle under the selected-units content.
      Toggle toggle = game.nonStaticSelectedUnitsContent.GetComponentsInChildren<Toggle> () [(int)number (w [1]) - 1];
      toggle.isOn = !toggle.isOn;
      break;
    case "type":
      game.nonStaticUnitCommandInput.GetComponent<InputField> ().text = string.Join (" ", w, 1, w.Length - 1);
      break;
    case "submit":
      Input.buttonsDown.Add ("Submit");
      break;
    case "gui":
      // An optional number picks the n-th button with that text, the first by default; --index
      // reaches 0 only at that match, and the click lands on its centre for GUI.Button to see in
      // the coming frame.
      int index = w.Length > 2 ? (int)number (w [2]) : 1;
      foreach (Tuple<string, Rect, string> item in Engine.gui)
        if (item.Item1 == "button" && item.Item3 == w [1] && --index == 0)
          Engine.guiClick = new Vector2 (item.Item2.x + item.Item2.width / 2, item.Item2.y + item.Item2.height / 2);
      break;
    case "frames":
      // Runs n-1 frames here and the step at the end makes n, so "frames 3" gives 3, and any n up
      // to 1 gives one.
      for (int i = 1; i < number (w [1]); i++)
        Engine.step ();
      break;
    case "wait":
      // Steps frames for the given wall-clock seconds with a fixed-step sleep between them, and
      // returns before the extra step below.
      for (DateTime end = DateTime.Now.AddSeconds (number (w [1])); DateTime.Now < end; Thread.Sleep ((int)(Time.fixedDeltaTime * 1000)))
        Engine.step ();
      return true;
    case "show":
      show (game);
      return true;
    case "quit":
      return false;
    default:
      Console.WriteLine ("Unknown command: " + w [0]);
      return true;
    }
    // Every command that breaks out of the switch gets exactly one frame, so the input set above
    // is seen before Engine.step clears it.
    Engine.step ();
    return true;
  }

  private static float number (string s)
  {
    return float.Parse (s, CultureInfo.InvariantCulture);
  }

  // A map point in game km becomes the mouse position through the camera.
  private static void mouseAt (float x, float y)
  {
    Input.mousePosition = Camera.main.WorldToScreenPoint (new Vector3 (x, y, 0));
  }

  private static void show (GameController game)
  {
    foreach (Tuple<string, Rect, string> item in Engine.gui)
      Console.WriteLine ("gui " + item.Item1 + " \"" + item.Item3 + "\" at " + item.Item2.x + "," + item.Item2.y);
    if (game == null)
      return;
    Camera camera = Camera.main;
    Console.WriteLine ("camera at " + (Vector2)camera.transform.position + " size " + camera.orthographicSize);
    // Reads GameController's private static units list by reflection; a null list prints no units.
    List<DeployedUnit> units = (List<DeployedUnit>)typeof(GameController).GetField ("units", BindingFlags.NonPublic | BindingFlags.Static).GetValue (null);
    foreach (DeployedUnit unit in units ?? new List<DeployedUnit> ()) {
      GameObject o = ((GameObject)typeof(DeployedUnit).GetField ("gameObject", BindingFlags.NonPublic | BindingFlags.Instance).GetValue (unit));
      bool selected = o.transform.FindChild ("Selection").GetComponent<SpriteRenderer> ().enabled;
      Console.WriteLine ("unit " + unit.getID () + " " + unit.getClass ().getName () + " at " + (Vector2)Converter.metersToGameCoo (unit.getPosition ()).getVector ()
        + " km, heading " + unit.getAngle ().ToString ("0.00") + " rad, speed " + unit.getcurrentSpeed ().ToString ("0.0") + " m/s, scale " + o.transform.localScale.x.ToString ("0.###")
        + (selected ? ", selected" : "") + (unit.getTarget () != null ? ", target " + unit.getTarget ().getID () : ""));
      foreach (LineRenderer line in o.GetComponentsInChildren<LineRenderer> ())
        if (line.enabled && line.numPositions > 0)
          Console.WriteLine ("  " + line.gameObject.name + " " + line.numPositions + " points from " + (Vector2)line.GetPosition (0) + " to " + (Vector2)line.GetPosition (line.numPositions - 1));
    }
    if (game.nonStaticUnitInfoPanel.activeSelf)
      Console.WriteLine ("info panel: " + game.nonStaticInfoSelectedUnitContent.transform.FindChild ("SpeedText").GetComponent<Text> ().text);
    int n = 0;
    foreach (Toggle toggle in game.nonStaticSelectedUnitsContent.GetComponentsInChildren<Toggle> ())
      Console.WriteLine ("toggle " + ++n + " " + toggle.transform.FindChild ("UnitName").GetComponent<Text> ().text + (toggle.isOn ? " on" : " off"));
  }
}

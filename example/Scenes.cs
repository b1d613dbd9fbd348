/*
 * Builds the scenes in code for Engine. register binds "Menu" to one object carrying Immortal,
 * "ClientStart" to nothing, and "Game" to buildGame. buildGame makes a camera and a GameController
 * wired to it, along with a unit prefab, a selected-unit toggle prefab, a hidden info panel, the
 * selected-units container, the command input and an EventSystem. Together these give the child
 * names that Program.show looks up. The two prefabs are marked through Engine.makePrefab, so
 * loadScene does not destroy them and they get no frames.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Builds in code the scenes that the engine would load: "Menu" (the first one, with Immortal),
/// "ClientStart" (empty) and "Game".
/// </summary>
public static class Scenes
{
  public static void register ()
  {
    Engine.registerScene ("Menu", () => new GameObject ("Immortal").AddComponent<Immortal> ());
    Engine.registerScene ("ClientStart", () => { });
    Engine.registerScene ("Game", () => buildGame ());
  }

  public static GameController buildGame ()
  {
    GameObject camera = new GameObject ("Main Camera");
    // With a view 1000 high on a 1280x720 screen the width is about 1778, and centred on (500,
    // -500) the screen shows y from -1000 to 0.
    camera.AddComponent<Camera> ().orthographicSize = 500;
    camera.transform.position = new Vector3 (500, -500, -100);

    GameController controller = new GameObject ("GameController").AddComponent<GameController> ();
    controller.camera = camera.GetComponent<Camera> ();
    controller.nonStaticDefaultUnit = unitPrefab ();
    controller.nonStaticSelectedUnitToggle = selectedUnitTogglePrefab (controller);

    GameObject panel = new GameObject ("UnitInfoPanel");
    GameObject content = child (panel, "Content");
    child (content, "SpeedText").AddComponent<Text> ();
    // Starts hidden; show prints the speed text only while the panel is active.
    panel.SetActive (false);
    controller.nonStaticUnitInfoPanel = panel;
    controller.nonStaticInfoSelectedUnitContent = content;

    controller.nonStaticSelectedUnitsContent = new GameObject ("SelectedUnitsContent");
    GameObject input = new GameObject ("UnitCommandInput");
    input.AddComponent<InputField> ();
    controller.nonStaticUnitCommandInput = input;
    new GameObject ("EventSystem").AddComponent<EventSystem> ();
    return controller;
  }

  // Children in the order DeployedUnit.init reads the line renderers: direction, target, path.
  private static GameObject unitPrefab ()
  {
    GameObject unit = new GameObject ("Unit");
    unit.AddComponent<SpriteRenderer> ();
    unit.AddComponent<UnitBehavior> ();
    // Mouse hits on a unit count within 10 times its x scale of its centre.
    unit.AddComponent<CircleCollider2D> ().radius = 10;
    child (unit, "Selection").AddComponent<SpriteRenderer> ();
    child (unit, "DirectionLine").AddComponent<LineRenderer> ();
    child (unit, "TargetLine").AddComponent<LineRenderer> ();
    child (unit, "PathLine").AddComponent<LineRenderer> ();
    Engine.makePrefab (unit);
    return unit;
  }

  private static GameObject selectedUnitTogglePrefab (GameController controller)
  {
    GameObject toggle = new GameObject ("SelectedUnitToggle");
    toggle.AddComponent<Toggle> ().onValueChanged = controller.selectedUnitToggleChanged;
    toggle.AddComponent<SelectedUnitBehavior> ();
    child (toggle, "UnitName").AddComponent<Text> ();
    GameObject background = child (toggle, "Background");
    background.AddComponent<Image> ();
    child (background, "Checkmark").AddComponent<Image> ();
    Engine.makePrefab (toggle);
    return toggle;
  }

  private static GameObject child (GameObject parent, string name)
  {
    GameObject o = new GameObject (name);
    o.transform.parent = parent.transform;
    return o;
  }
}

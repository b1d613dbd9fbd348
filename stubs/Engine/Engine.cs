// Stand-in for the game engine (UnityEngine): the part that a host program drives. It keeps the
// live objects, builds scenes with the builders the host registered, and runs one frame per step.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
  public static class Engine
  {
    public static int screenWidth = 1280;
    public static int screenHeight = 720;

    internal static readonly List<GameObject> objects = new List<GameObject> ();
    private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action> ();
    internal static string pendingScene;

    // What OnGUI drew in the last frame (kind, place, text), and a click the host gives it.
    public static readonly List<Tuple<string, Rect, string>> gui = new List<Tuple<string, Rect, string>> ();
    public static Vector2? guiClick;

    public static void registerScene (string name, Action build)
    {
      scenes [name] = build;
    }

    /// <summary>
    /// Builds the new scene at once, while Unity's SceneManager.LoadScene finishes the load in the
    /// next frame.
    /// </summary>
    public static void loadScene (string name)
    {
      foreach (GameObject o in objects.ToList ())
        if (!o.prefab && !rootOf (o).kept)
          destroy (o);
      if (scenes.ContainsKey (name))
        scenes [name] ();
      else
        Debug.LogError ("Scene '" + name + "' is not registered");
    }

    // An object and its children become a prefab: kept out of the scene, they get no frames.
    public static void makePrefab (GameObject o)
    {
      o.prefab = true;
      foreach (Transform child in o.transform.children)
        makePrefab (child.gameObject);
    }

    public static IEnumerable<GameObject> sceneObjects ()
    {
      return objects.Where (o => !o.prefab && o.activeInHierarchy).ToList ();
    }

    public static T first<T> () where T : Component
    {
      foreach (GameObject o in sceneObjects ()) {
        T c = o.GetComponent<T> ();
        if (c != null)
          return c;
      }
      return null;
    }

    public static void step ()
    {
      List<MonoBehaviour> behaviours = sceneObjects ().SelectMany (o => o.components.OfType<MonoBehaviour> ()).ToList ();
      foreach (MonoBehaviour b in behaviours)
        if (!b.started && b.enabled) {
          b.started = true;
          call (b, "Start");
        }

      Camera camera = Camera.main;
      if (camera != null) {
        Collider2D hit = Physics2D.Raycast (camera.ScreenToWorldPoint (Input.mousePosition), Vector2.zero).collider;
        if (hit != null)
          foreach (MonoBehaviour b in hit.gameObject.components.OfType<MonoBehaviour> ().ToList ()) {
            if (Input.GetMouseButtonDown (0))
              call (b, "OnMouseDown");
            call (b, "OnMouseOver");
          }
      }

      foreach (MonoBehaviour b in behaviours)
        if (b.started && b.enabled && b.gameObject.activeInHierarchy)
          call (b, "Update");

      gui.Clear ();
      // OnGUI runs once per frame here, while Unity calls it once per GUI event, several times a
      // frame.
      foreach (MonoBehaviour b in behaviours)
        if (b.started && b.enabled && b.gameObject.activeInHierarchy)
          call (b, "OnGUI");
      guiClick = null;
      Input.clear ();

      if (pendingScene != null) {
        string name = pendingScene;
        pendingScene = null;
        loadScene (name);
      }
    }

    // An exception thrown by a behaviour is logged and the frame goes on.
    private static void call (MonoBehaviour b, string method)
    {
      MethodInfo m = b.GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
      if (m == null)
        return;
      try {
        m.Invoke (b, null);
      } catch (TargetInvocationException e) {
        Console.WriteLine ("Exception: " + e.InnerException);
      }
    }

    internal static GameObject rootOf (Object o)
    {
      GameObject go = o as GameObject ?? ((Component)o).gameObject;
      while (go.transform.parent != null)
        go = go.transform.parent.gameObject;
      return go;
    }

    internal static GameObject cloneTree (GameObject source, Transform parent)
    {
      GameObject copy = new GameObject (source.name);
      copy.SetActive (source.activeSelf);
      copy.transform.position = source.transform.position;
      copy.transform.localScale = source.transform.localScale;
      foreach (Component c in source.components.Skip (1))
        copy.attach (c.copy ());
      foreach (Transform child in source.transform.children.ToList ())
        cloneTree (child.gameObject, copy.transform);
      copy.transform.parent = parent;
      return copy;
    }

    internal static void destroy (GameObject o)
    {
      if (o.destroyed)
        return;
      o.destroyed = true;
      objects.Remove (o);
      foreach (Transform child in o.transform.children.ToList ())
        destroy (child.gameObject);
      o.transform.parent = null;
    }
  }
}

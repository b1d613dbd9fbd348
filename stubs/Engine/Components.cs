// Stand-in for the game engine (UnityEngine): camera, renderers, colliders, resources, input, GUI
// and log. No renderer and no physics engine: renderers only keep what they are given.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
  // An orthographic camera over a fixed screen of Engine.screenWidth by Engine.screenHeight.
  public class Camera : Behaviour
  {
    public float orthographicSize = 5;

    /// <summary>
    /// Returns the first Camera on any active scene object, whatever its tag; Unity's Camera.main
    /// takes the first enabled camera tagged MainCamera.
    /// </summary>
    public static Camera main { get { return Engine.first<Camera> (); } }

    public Vector3 ScreenToWorldPoint (Vector3 p)
    {
      float h = 2 * orthographicSize;
      float w = h * Engine.screenWidth / Engine.screenHeight;
      Vector3 c = transform.position;
      return new Vector3 (c.x + (p.x / Engine.screenWidth - 0.5f) * w, c.y + (p.y / Engine.screenHeight - 0.5f) * h, c.z + p.z);
    }

    public Vector3 WorldToScreenPoint (Vector3 p)
    {
      float h = 2 * orthographicSize;
      float w = h * Engine.screenWidth / Engine.screenHeight;
      Vector3 c = transform.position;
      return new Vector3 (((p.x - c.x) / w + 0.5f) * Engine.screenWidth, ((p.y - c.y) / h + 0.5f) * Engine.screenHeight, p.z - c.z);
    }
  }

  public class Material : Object
  {
  }

  public class Sprite : Object
  {
  }

  public class Mesh : Object
  {
    public Vector3[] vertices = new Vector3[0];
    public int[] triangles = new int[0];

    /// <summary>
    /// Does nothing here, where Unity computes normals from the triangles.
    /// </summary>
    public void RecalculateNormals ()
    {
    }
  }

  public class Renderer : Component
  {
    public bool enabled = true;
    public Material material;
  }

  public class SpriteRenderer : Renderer
  {
    public Sprite sprite;
  }

  public class MeshRenderer : Renderer
  {
  }

  public class MeshFilter : Component
  {
    public Mesh mesh;
  }

  public class LineRenderer : Renderer
  {
    private Vector3[] positions = new Vector3[0];
    public float widthMultiplier = 1;

    public int numPositions {
      get { return positions.Length; }
      set { Array.Resize (ref positions, value); }
    }

    public void SetPosition (int index, Vector3 position)
    {
      positions [index] = position;
    }

    public void SetPositions (Vector3[] newPositions)
    {
      Array.Copy (newPositions, positions, Math.Min (newPositions.Length, positions.Length));
    }

    public Vector3 GetPosition (int index)
    {
      return positions [index];
    }

    internal override Component copy ()
    {
      LineRenderer c = (LineRenderer)base.copy ();
      c.positions = (Vector3[])positions.Clone ();
      return c;
    }
  }

  public class Collider2D : Behaviour
  {
  }

  public class CircleCollider2D : Collider2D
  {
    public float radius = 0.5f;
  }

  public struct RaycastHit2D
  {
    public Collider2D collider;
  }

  public static class Physics2D
  {
    // The nearest collider of the scene under the origin; the direction is not followed.
    public static RaycastHit2D Raycast (Vector2 origin, Vector2 direction)
    {
      RaycastHit2D hit = new RaycastHit2D ();
      float best = float.MaxValue;
      // Only CircleCollider2D is tested, centred on the object's position and scaled by
      // localScale.x, while Unity's Raycast hits any Collider2D shape.
      foreach (GameObject o in Engine.sceneObjects ()) {
        CircleCollider2D c = o.GetComponent<CircleCollider2D> ();
        if (c == null || !c.enabled)
          continue;
        float d = ((Vector2)o.transform.position - origin).magnitude;
        if (d <= c.radius * Math.Abs (o.transform.localScale.x) && d < best) {
          best = d;
          hit.collider = c;
        }
      }
      return hit;
    }
  }

  // There is no art: each path gives a blank placeholder of the asked type, named by the path.
  public static class Resources
  {
    private static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object> ();

    /// <summary>
    /// A path with no asset still gives a new placeholder here, where Unity's Resources.Load
    /// returns null.
    /// </summary>
    public static Object Load (string path, Type type)
    {
      string key = type.Name + ":" + path;
      if (!loaded.ContainsKey (key)) {
        Object asset = (Object)Activator.CreateInstance (type);
        asset.name = path;
        loaded [key] = asset;
      }
      return loaded [key];
    }
  }

  public static class Debug
  {
    public static void Log (object message)
    {
      Console.WriteLine (message);
    }

    public static void LogWarning (object message)
    {
      Console.WriteLine ("Warning: " + message);
    }

    public static void LogError (object message)
    {
      Console.WriteLine ("Error: " + message);
    }

    /// <summary>
    /// Draws nothing, unlike Unity, which shows the line in the Scene view.
    /// </summary>
    public static void DrawLine (Vector3 start, Vector3 end, Color color, float duration)
    {
    }
  }

  public static class Time
  {
    public static float fixedDeltaTime = 0.02f;
    // The length of the frame being run; the host runs one every fixedDeltaTime.
    public static float deltaTime = fixedDeltaTime;
  }

  // The input of the coming frame, set by the host; Engine.step clears it after each frame.
  public static class Input
  {
    public static Vector3 mousePosition;
    public static readonly bool[] mouseButton = new bool[3];
    public static readonly bool[] mouseButtonDown = new bool[3];
    public static readonly Dictionary<string, float> axes = new Dictionary<string, float> ();
    public static readonly HashSet<string> buttonsDown = new HashSet<string> ();

    public static bool GetMouseButtonDown (int button)
    {
      return mouseButtonDown [button];
    }

    public static bool GetMouseButton (int button)
    {
      return mouseButton [button];
    }

    public static float GetAxis (string axisName)
    {
      float value;
      return axes.TryGetValue (axisName, out value) ? value : 0;
    }

    public static bool GetButtonDown (string buttonName)
    {
      return buttonsDown.Contains (buttonName);
    }

    internal static void clear ()
    {
      Array.Clear (mouseButton, 0, 3);
      Array.Clear (mouseButtonDown, 0, 3);
      axes.Clear ();
      buttonsDown.Clear ();
    }
  }

  public struct Rect
  {
    public float x, y, width, height;

    public Rect (float x, float y, float width, float height)
    {
      this.x = x;
      this.y = y;
      this.width = width;
      this.height = height;
    }

    public bool Contains (Vector2 point)
    {
      return point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;
    }
  }

  // Nothing is drawn: what OnGUI asks for is kept in Engine.gui for the host to read.
  public static class GUI
  {
    public static void Label (Rect position, string text)
    {
      Engine.gui.Add (new Tuple<string, Rect, string> ("label", position, text));
    }

    /// <summary>
    /// Returns true when the host's Engine.guiClick falls inside the rect, not on mouse events as
    /// in Unity.
    /// </summary>
    public static bool Button (Rect position, string text)
    {
      Engine.gui.Add (new Tuple<string, Rect, string> ("button", position, text));
      return Engine.guiClick.HasValue && position.Contains (Engine.guiClick.Value);
    }
  }
}

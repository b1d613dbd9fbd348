// Stand-in for the game engine (UnityEngine): objects, components and the transform hierarchy.
// Nothing is drawn; the Engine class runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
  public class Object
  {
    public string name = "";

    /// <summary>
    /// The rotation is ignored here; Unity applies it to the copy.
    /// </summary>
    public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
    {
      Object copy = Instantiate (original, (Transform)null);
      Engine.rootOf (copy).transform.position = position;
      return copy;
    }

    public static T Instantiate<T> (T original, Transform parent) where T : Object
    {
      GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
      GameObject copy = Engine.cloneTree (source, parent);
      if (original is GameObject)
        return copy as T;
      return copy.GetComponent (original.GetType ()) as T;
    }

    /// <summary>
    /// A component is removed at once here, while Unity destroys objects after the current Update
    /// loop.
    /// </summary>
    public static void Destroy (Object obj)
    {
      if (obj is GameObject)
        Engine.destroy ((GameObject)obj);
      else if (obj is Component)
        ((Component)obj).gameObject.components.Remove ((Component)obj);
    }

    public static void DontDestroyOnLoad (Object target)
    {
      Engine.rootOf (target).kept = true;
    }
  }

  public class GameObject : Object
  {
    internal readonly List<Component> components = new List<Component> ();
    internal bool prefab;
    internal bool kept;
    internal bool destroyed;
    private bool active = true;

    /// <summary>
    /// Unity names an object made this way New Game Object.
    /// </summary>
    public GameObject () : this ("GameObject")
    {
    }

    public GameObject (string name)
    {
      this.name = name;
      attach (new Transform ());
      Engine.objects.Add (this);
    }

    public Transform transform { get { return (Transform)components [0]; } }

    public bool activeSelf { get { return active; } }

    public bool activeInHierarchy {
      get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
    }

    public void SetActive (bool value)
    {
      active = value;
    }

    internal Component attach (Component component)
    {
      component.gameObject = this;
      components.Add (component);
      return component;
    }

    public Component AddComponent (Type type)
    {
      return attach ((Component)Activator.CreateInstance (type));
    }

    public T AddComponent<T> () where T : Component
    {
      return (T)AddComponent (typeof(T));
    }

    public Component GetComponent (Type type)
    {
      return components.Find (c => type.IsInstanceOfType (c));
    }

    public T GetComponent<T> ()
    {
      foreach (Component c in components)
        if (c is T)
          return (T)(object)c;
      return default(T);
    }

    // Self first, then the children depth-first in order; inactive objects are left out.
    public T[] GetComponentsInChildren<T> ()
    {
      List<T> found = new List<T> ();
      collect (found);
      return found.ToArray ();
    }

    private void collect<T> (List<T> found)
    {
      if (!active)
        return;
      foreach (Component c in components)
        if (c is T)
          found.Add ((T)(object)c);
      foreach (Transform child in transform.children)
        child.gameObject.collect (found);
    }

    public T GetComponentInParent<T> ()
    {
      for (Transform t = transform; t != null; t = t.parent) {
        T c = t.gameObject.GetComponent<T> ();
        if (c != null)
          return c;
      }
      return default(T);
    }
  }

  public class Component : Object
  {
    public GameObject gameObject { get; internal set; }

    public Transform transform { get { return gameObject.transform; } }

    public T GetComponent<T> ()
    {
      return gameObject.GetComponent<T> ();
    }

    public T[] GetComponentsInChildren<T> ()
    {
      return gameObject.GetComponentsInChildren<T> ();
    }

    public T GetComponentInParent<T> ()
    {
      return gameObject.GetComponentInParent<T> ();
    }

    internal virtual Component copy ()
    {
      return (Component)MemberwiseClone ();
    }
  }

  public class Behaviour : Component
  {
    public bool enabled = true;
  }

  public class MonoBehaviour : Behaviour
  {
    internal bool started;

    internal override Component copy ()
    {
      MonoBehaviour c = (MonoBehaviour)base.copy ();
      c.started = false;
      return c;
    }
  }

  public class Transform : Component, IEnumerable
  {
    internal readonly List<Transform> children = new List<Transform> ();
    private Transform parentTransform;

    /// <summary>
    /// A plain field: moving a parent leaves its children where they are, unlike Unity, where
    /// children follow their parent.
    /// </summary>
    public Vector3 position;
    public Vector3 localScale = new Vector3 (1, 1, 1);

    public Transform parent {
      get { return parentTransform; }
      set {
        if (parentTransform != null)
          parentTransform.children.Remove (this);
        parentTransform = value;
        if (value != null)
          value.children.Add (this);
      }
    }

    /// <summary>
    /// Looks only at direct children by exact name. Unity's FindChild also accepts a path such as
    /// a/b.
    /// </summary>
    public Transform FindChild (string name)
    {
      return children.Find (c => c.gameObject.name == name);
    }

    public IEnumerator GetEnumerator ()
    {
      return children.GetEnumerator ();
    }
  }
}

// Stand-in for the game engine's UI and event system (UnityEngine.UI, UnityEngine.EventSystems):
// the components keep their values; nothing is drawn.
using System;

namespace UnityEngine.UI
{
  public class Text : Behaviour
  {
    public string text = "";
  }

  public class Image : Behaviour
  {
    public Sprite sprite;
  }

  public class InputField : Behaviour
  {
    public string text = "";

    public void OnPointerClick (EventSystems.PointerEventData eventData)
    {
    }
  }

  public class Toggle : Behaviour
  {
    private bool on;

    // Wired by the scene; called when isOn changes.
    public Action<bool> onValueChanged;

    public bool isOn {
      get { return on; }
      set {
        if (on == value)
          return;
        on = value;
        if (onValueChanged != null)
          onValueChanged (value);
      }
    }
  }
}

namespace UnityEngine.EventSystems
{
  public class BaseEventData
  {
  }

  public class PointerEventData : BaseEventData
  {
    public PointerEventData (EventSystem eventSystem)
    {
    }
  }

  public class EventSystem : Behaviour
  {
    public static EventSystem current;

    public EventSystem ()
    {
      current = this;
    }

    public void SetSelectedGameObject (GameObject selected, BaseEventData pointer)
    {
    }
  }
}

namespace UnityEngine.SceneManagement
{
  public enum LoadSceneMode
  {
    Single,
    Additive
  }

  public static class SceneManager
  {
    // The scene is built at the end of the current frame, as the engine does.
    public static void LoadScene (string sceneName, LoadSceneMode mode)
    {
      Engine.pendingScene = sceneName;
    }
  }
}

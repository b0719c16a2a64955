// Stand-in for Unity's UI (UnityEngine.UI), events (UnityEngine.Events), EventSystems, SceneManagement and
// Analytics. Unity is the host and is not rebuilt: UI elements keep their state and Host shows the visible
// texts and buttons on its text screen; a Button is clicked through Host.Click.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public abstract class UnityEventBase
    {
    }

    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        public void RemoveListener(UnityAction call)
        {
            listeners.Remove(call);
        }

        public void RemoveAllListeners()
        {
            listeners.Clear();
        }

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray())
            {
                call();
            }
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
        public Font font;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    [Serializable]
    public struct SpriteState
    {
        public Sprite highlightedSprite;
        public Sprite pressedSprite;
        public Sprite disabledSprite;
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
        public SpriteState spriteState;

        /// <summary>
        /// False when not interactable or under a CanvasGroup that is not interactable.
        /// </summary>
        public bool IsInteractable()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                CanvasGroup group = t.GetComponent<CanvasGroup>();
                if (group != null && group.enabled && !group.interactable)
                {
                    return false;
                }
            }
            return interactable;
        }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera;
    }

    public class CanvasScaler : Behaviour
    {
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();

        /// <summary>
        /// The host's side: the code that builds the named scene's objects, as the scene file would hold them.
        /// </summary>
        public static void Register(string sceneName, Action builder)
        {
            builders[sceneName] = builder;
        }

        internal static Action Builder(string sceneName)
        {
            return builders[sceneName];
        }

        /// <summary>
        /// The scene is replaced at the start of the next frame.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            Host.RequestLoad(sceneName);
        }

        /// <summary>
        /// LoadScene replaces the scene; there is nothing to do here.
        /// </summary>
        public static bool UnloadScene(string sceneName)
        {
            return builders.ContainsKey(sceneName);
        }
    }
}

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult
    {
        Ok
    }

    public static class Analytics
    {
        /// <summary>
        /// The custom events recorded, by name.
        /// </summary>
        public static readonly List<string> events = new List<string>();

        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            events.Add(customEventName);
            return AnalyticsResult.Ok;
        }
    }
}

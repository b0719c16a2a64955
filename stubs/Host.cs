// Stand-in for the Unity host's engine loop: the scene's objects, the lifecycle messages (Awake, OnEnable,
// Start, Update, OnDisable, OnDestroy, OnApplicationPause, OnTriggerEnter2D), a fixed time step, 2D trigger
// overlaps, scene loading through registered builders, next-frame input, and a text "screen" of what is shown.
// Unity is the host and is not rebuilt; the host program (example/) and the tests drive it through this class.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Host
    {
        public const float FrameTime = 0.02f;

        /// <summary>
        /// Every Debug line, and every exception a script threw (the host logs it and goes on, as Unity does).
        /// </summary>
        public static readonly List<string> Log = new List<string>();
        public static readonly List<Exception> Errors = new List<Exception>();

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Collider2D> colliders = new List<Collider2D>();
        static readonly Dictionary<string, MethodInfo> messages = new Dictionary<string, MethodInfo>();
        static HashSet<long> overlaps = new HashSet<long>();
        static List<Action> posted = new List<Action>();
        static readonly List<Button> clicks = new List<Button>();
        static readonly HashSet<KeyCode> keysNext = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> keysNow = new HashSet<KeyCode>();
        static bool tapNext;
        static bool tapNow;
        static string sceneToLoad;
        static bool loading;

        internal static bool Tapped
        {
            get { return tapNow; }
        }

        internal static bool KeyDown(KeyCode key)
        {
            return keysNow.Contains(key);
        }

        /// <summary>
        /// A fresh process: no objects, no saved prefs, time 0, no input, platform Android.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.destroyed && go.transform != null && go.transform.parent == null)
                {
                    Object.Destroy(go);
                }
            }
            objects.Clear();
            behaviours.Clear();
            colliders.Clear();
            overlaps.Clear();
            posted.Clear();
            clicks.Clear();
            keysNext.Clear();
            keysNow.Clear();
            tapNext = tapNow = false;
            sceneToLoad = null;
            Log.Clear();
            Errors.Clear();
            PlayerPrefs.DeleteAll();
            Time.Reset();
            Random.InitState(0);
            Application.platform = RuntimePlatform.Android;
            Application.lastOpenedUrl = null;
            Screen.width = 1334;
            Screen.height = 750;
            AudioListener.volume = 1f;
            Physics2D.ignored.Clear();
            Analytics.Analytics.events.Clear();
            AndroidActivity.Reset();
        }

        public static void Frame()
        {
            if (sceneToLoad != null)
            {
                string name = sceneToLoad;
                sceneToLoad = null;
                LoadNow(name);
            }
            // Every frame passes the same FrameTime of 0.02 seconds to Time.Advance, unlike Unity,
            // where each frame's time step is the real time the frame took.
            Time.Advance(FrameTime);
            tapNow = tapNext;
            tapNext = false;
            keysNow.Clear();
            keysNow.UnionWith(keysNext);
            keysNext.Clear();

            List<Action> actions = posted;
            posted = new List<Action>();
            foreach (Action action in actions)
            {
                Run(action);
            }

            RunStarts();
            foreach (Button button in clicks.ToArray())
            {
                if (IsVisible(button.gameObject) && button.isActiveAndEnabled && button.IsInteractable())
                {
                    Run(button.onClick.Invoke);
                }
            }
            clicks.Clear();
            StepTriggers();
            // Frame sends scripts only Update as their per-frame message, with no FixedUpdate or
            // LateUpdate, unlike Unity's loop, which also calls those on scripts that have them.
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (b.started && b.isActiveAndEnabled)
                {
                    Send(b, "Update", null);
                }
            }
            behaviours.RemoveAll(b => b.destroyed);
            objects.RemoveAll(o => o.destroyed);
            tapNow = false;
            keysNow.Clear();
        }

        public static void Frames(int n)
        {
            for (int i = 0; i < n; i++)
            {
                Frame();
            }
        }

        /// <summary>
        /// Mouse button 0 goes down on the next frame.
        /// </summary>
        public static void Tap()
        {
            tapNext = true;
        }

        public static void Key(KeyCode key)
        {
            keysNext.Add(key);
        }

        /// <summary>
        /// Clicks the Button on the nth visible object of that name on the next frame, if it is interactable.
        /// </summary>
        public static string Click(string objectName, int nth = 1)
        {
            int seen = 0;
            foreach (GameObject go in objects)
            {
                Button button = go.destroyed || go.name != objectName ? null : go.GetComponent<Button>();
                if (button == null || !button.enabled || !IsVisible(go) || ++seen < nth)
                {
                    continue;
                }
                if (!button.IsInteractable())
                {
                    return objectName + " is locked";
                }
                clicks.Add(button);
                return "clicked " + objectName;
            }
            return "no button " + objectName + (nth > 1 ? " #" + nth : "") + " on the screen";
        }

        /// <summary>
        /// OnApplicationPause(paused) to every active script.
        /// </summary>
        public static void Pause(bool paused)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (b.isActiveAndEnabled)
                {
                    Send(b, "OnApplicationPause", paused);
                }
            }
        }

        /// <summary>
        /// Runs at the start of the next frame: how a native SDK's call-back reaches the scripts.
        /// </summary>
        public static void Post(Action action)
        {
            posted.Add(action);
        }

        /// <summary>
        /// Each visible Button as [name: label] ("locked" when not interactable) and each other visible Text as name: text.
        /// </summary>
        public static string ScreenText()
        {
            StringBuilder screen = new StringBuilder();
            foreach (GameObject go in objects)
            {
                if (!go.destroyed && go.transform.parent == null)
                {
                    Describe(go, screen);
                }
            }
            return screen.ToString();
        }

        static void Describe(GameObject go, StringBuilder screen)
        {
            if (!go.activeSelf || IsHiddenGroup(go))
            {
                return;
            }
            Button button = go.GetComponent<Button>();
            Text text = go.GetComponent<Text>();
            Transform parent = go.transform.parent;
            if (button != null && button.enabled)
            {
                Text label = go.GetComponentInChildren<Text>();
                screen.Append("[" + go.name + (label != null && label.enabled && label.text != "" ? ": " + label.text : "") + "]");
                screen.AppendLine(button.IsInteractable() ? "" : " (locked)");
            }
            else if (text != null && text.enabled && text.text != "" && (parent == null || parent.GetComponent<Button>() == null))
            {
                screen.AppendLine(go.name + ": " + text.text);
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                Describe(child.gameObject, screen);
            }
        }

        static bool IsHiddenGroup(GameObject go)
        {
            CanvasGroup group = go.GetComponent<CanvasGroup>();
            return group != null && group.alpha <= 0f;
        }

        static bool IsVisible(GameObject go)
        {
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                if (!t.gameObject.activeSelf || IsHiddenGroup(t.gameObject))
                {
                    return false;
                }
            }
            return true;
        }

        internal static void RequestLoad(string sceneName)
        {
            sceneToLoad = sceneName;
        }

        /// <summary>
        /// Destroys what is not kept by DontDestroyOnLoad and runs the scene's builder; Awake and OnEnable
        /// follow once every object of the scene is built, as when Unity loads a scene.
        /// </summary>
        static void LoadNow(string sceneName)
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.destroyed && go.transform.parent == null && !go.persistent)
                {
                    Object.Destroy(go);
                }
            }
            objects.RemoveAll(o => o.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            overlaps.Clear();
            loading = true;
            try
            {
                SceneManagement.SceneManager.Builder(sceneName)();
            }
            finally
            {
                loading = false;
            }
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.destroyed && go.transform.parent == null && go.activeSelf)
                {
                    Activate(go, true);
                }
            }
        }

        internal static IEnumerable<GameObject> Objects()
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.destroyed)
                {
                    yield return go;
                }
            }
        }

        internal static void Add(GameObject go)
        {
            objects.Add(go);
        }

        internal static void ComponentAdded(Component component)
        {
            Collider2D collider = component as Collider2D;
            if (collider != null)
            {
                colliders.Add(collider);
            }
            MonoBehaviour behaviour = component as MonoBehaviour;
            if (behaviour == null)
            {
                return;
            }
            behaviours.Add(behaviour);
            if (!loading && behaviour.gameObject.activeInHierarchy)
            {
                Wake(behaviour);
            }
        }

        internal static void ComponentRemoved(Component component)
        {
            MonoBehaviour behaviour = component as MonoBehaviour;
            if (behaviour != null && behaviour.awoken)
            {
                if (behaviour.isActiveAndEnabled)
                {
                    Send(behaviour, "OnDisable", null);
                }
                Send(behaviour, "OnDestroy", null);
            }
            if (component is Collider2D)
            {
                colliders.Remove((Collider2D)component);
            }
        }

        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            if (loading)
            {
                return;
            }
            if (nowActive)
            {
                Activate(go, false);
            }
            else
            {
                Deactivate(go, true);
            }
        }

        internal static void EnabledChanged(Behaviour behaviour)
        {
            MonoBehaviour script = behaviour as MonoBehaviour;
            if (loading || script == null || !script.gameObject.activeInHierarchy)
            {
                return;
            }
            if (!script.awoken)
            {
                Wake(script);
            }
            else
            {
                Send(script, script.enabled ? "OnEnable" : "OnDisable", null);
            }
        }

        /// <summary>
        /// Awake and OnEnable down the hierarchy; after a scene load only scripts that never woke (kept objects are awake).
        /// </summary>
        static void Activate(GameObject go, bool onlyNew)
        {
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b != null && !b.destroyed && go.activeInHierarchy && !(onlyNew && b.awoken))
                {
                    Wake(b);
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeSelf && go.activeInHierarchy)
                {
                    Activate(child.gameObject, onlyNew);
                }
            }
        }

        static void Wake(MonoBehaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake", null);
            }
            if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy)
            {
                Send(b, "OnEnable", null);
            }
        }

        static void Deactivate(GameObject go, bool root)
        {
            if (!root && !go.activeSelf)
            {
                return;
            }
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b != null && b.awoken && b.enabled)
                {
                    Send(b, "OnDisable", null);
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                Deactivate(child.gameObject, false);
            }
        }

        static void RunStarts()
        {
            bool any = true;
            while (any)
            {
                any = false;
                foreach (MonoBehaviour b in behaviours.ToArray())
                {
                    if (!b.started && b.awoken && b.isActiveAndEnabled)
                    {
                        b.started = true;
                        any = true;
                        Send(b, "Start", null);
                    }
                }
            }
        }

        /// <summary>
        /// Colliders that begin to overlap (boxes around position + offset) send OnTriggerEnter2D to both objects.
        /// </summary>
        static void StepTriggers()
        {
            List<Collider2D> live = colliders.FindAll(c => c.isActiveAndEnabled);
            HashSet<long> now = new HashSet<long>();
            List<Collider2D> entered = new List<Collider2D>();
            for (int i = 0; i < live.Count; i++)
            {
                Collider2D a = live[i];
                Rect ra = a.Box();
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider2D b = live[j];
                    if (a.gameObject == b.gameObject || Physics2D.GetIgnoreLayerCollision(a.gameObject.layer, b.gameObject.layer))
                    {
                        continue;
                    }
                    Rect rb = b.Box();
                    // Any two live colliders whose boxes overlap count here, with no check for
                    // isTrigger or for a Rigidbody2D, unlike Unity, which sends OnTriggerEnter2D
                    // only when one of the pair is a trigger and one object has a Rigidbody2D.
                    if (ra.x < rb.x + rb.width && rb.x < ra.x + ra.width && ra.y < rb.y + rb.height && rb.y < ra.y + ra.height)
                    {
                        long key = ((long)a.GetInstanceID() << 32) | (uint)b.GetInstanceID();
                        now.Add(key);
                        if (!overlaps.Contains(key))
                        {
                            entered.Add(a);
                            entered.Add(b);
                        }
                    }
                }
            }
            // A pair that stops overlapping just drops out of the set, and no OnTriggerStay2D or
            // OnTriggerExit2D is ever sent, unlike Unity, which sends both.
            overlaps = now;
            for (int i = 0; i < entered.Count; i += 2)
            {
                Collider2D a = entered[i];
                Collider2D b = entered[i + 1];
                if (a.isActiveAndEnabled && b.isActiveAndEnabled)
                {
                    SendToAll(a.gameObject, "OnTriggerEnter2D", b);
                    SendToAll(b.gameObject, "OnTriggerEnter2D", a);
                }
            }
        }

        /// <summary>
        /// Sends the message to every script of the object. False when none has such a method.
        /// </summary>
        internal static bool SendToAll(GameObject go, string message, object value)
        {
            bool received = false;
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b != null && !b.destroyed && Send(b, message, value))
                {
                    received = true;
                }
            }
            return received;
        }

        /// <summary>
        /// Calls a message method, private ones included, with the value when it takes one. False when there is none.
        /// </summary>
        internal static bool Send(MonoBehaviour target, string message, object value)
        {
            MethodInfo method = Message(target.GetType(), message);
            if (method == null)
            {
                return false;
            }
            object[] args = method.GetParameters().Length == 0 ? null : new object[] { value };
            Run(() => method.Invoke(target, args));
            return true;
        }

        static MethodInfo Message(Type type, string message)
        {
            string key = type.FullName + "." + message;
            MethodInfo method;
            if (!messages.TryGetValue(key, out method))
            {
                for (Type t = type; t != null && method == null; t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name == message && m.GetParameters().Length <= 1)
                        {
                            method = m;
                            break;
                        }
                    }
                }
                messages[key] = method;
            }
            return method;
        }

        static void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Exception inner = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
                Errors.Add(inner);
                Debug.LogError(inner.GetType().Name + ": " + inner.Message + "\n" + inner.StackTrace);
            }
        }
    }
}

// Stand-in for the Unity engine's player loop. World is the engine's inner state; Host holds the calls that
// the Unity editor or player makes around the scripts. Neither is Unity API: the game's scripts never call them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    static class World
    {
        internal const float EPSILON = 1e-4f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        internal static int frame;
        static readonly Dictionary<Tuple<Type, string>, MethodInfo> _methods = new Dictionary<Tuple<Type, string>, MethodInfo>();

        /// <summary>Calls a message by name, private ones and those of base classes too, if the behaviour has it.</summary>
        internal static void Call(Behaviour target, string name, object arg)
        {
            Tuple<Type, string> t_key = Tuple.Create(target.GetType(), name);
            MethodInfo t_method;
            if (!_methods.TryGetValue(t_key, out t_method))
            {
                for (Type t = target.GetType(); t != null && t_method == null; t = t.BaseType)
                {
                    t_method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
                }
                _methods[t_key] = t_method;
            }
            if (t_method == null || target._destroyed) return;
            try
            {
                t_method.Invoke(target, t_method.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        internal static List<MonoBehaviour> Behaviours(bool activeOnly)
        {
            return objects.ToArray().Where(o => !activeOnly || o.activeInHierarchy)
                .SelectMany(o => o._components.OfType<MonoBehaviour>()).ToList();
        }

        /// <summary>One frame: Start where due, Update, coroutines, invokes, timed destroys.</summary>
        internal static void Frame(float deltaTime)
        {
            frame++;
            Time.deltaTime = deltaTime * Time.timeScale;
            Time.time += Time.deltaTime;
            List<MonoBehaviour> t_active = Behaviours(true);
            foreach (MonoBehaviour b in t_active) Start(b);
            foreach (MonoBehaviour b in t_active)
            {
                if (!b || !b.gameObject.activeInHierarchy) continue;
                Start(b);
                Call(b, "Update", null);
            }
            foreach (MonoBehaviour b in t_active)
            {
                foreach (Coroutine c in b._routines.ToArray())
                {
                    if (b.gameObject.activeInHierarchy && b._routines.Contains(c) && c.Due && !c.Step()) b._routines.Remove(c);
                }
            }
            foreach (MonoBehaviour b in Behaviours(false))
            {
                foreach (KeyValuePair<string, float> i in b._invokes.ToArray())
                {
                    if (Time.time >= i.Value - EPSILON && b._invokes.Remove(i)) Call(b, i.Key, null);
                }
            }
            foreach (KeyValuePair<Object, float> d in destroys.ToArray())
            {
                if (Time.time >= d.Value - EPSILON && destroys.Remove(d)) Object.Destroy(d.Key);
            }
            Input._mouseLastFrame = Input._mouse;
        }

        static void Start(MonoBehaviour b)
        {
            if (b._started || !b || !b.gameObject.activeInHierarchy) return;
            b._started = true;
            Call(b, "Start", null);
        }
    }

    /// <summary>Not Unity API: the host's own calls (frames, input, clicks, triggers, prefabs, the world).</summary>
    public static class Host
    {
        /// <summary>Runs frames of the given length for the given real time (at least one frame).</summary>
        public static void Step(float seconds, float frameLength = 1f / 60f)
        {
            int t_frames = Math.Max(1, (int)Math.Round(seconds / frameLength));
            for (int i = 0; i < t_frames; i++) World.Frame(frameLength);
        }

        public static void SetAxes(float horizontal, float vertical)
        {
            Input._horizontal = horizontal;
            Input._vertical = vertical;
        }

        /// <summary>Button 0 held or not, at a screen point. Down and Up are seen only on the next frame.</summary>
        public static void SetMouse(bool pressed, Vector3 screenPoint)
        {
            Input._mouse = pressed;
            Input.mousePosition = screenPoint;
        }

        public static void SetPlatform(int screenWidth, int screenHeight, string persistentDataPath, bool mobile)
        {
            Screen.width = screenWidth;
            Screen.height = screenHeight;
            Application.persistentDataPath = persistentDataPath;
            Application.isMobilePlatform = mobile;
        }

        /// <summary>A click on an active object reaches the click handlers on it, or on its nearest parent that has some.</summary>
        public static void Click(GameObject target)
        {
            for (Transform t = target.transform; t != null && target.activeInHierarchy; t = t.parent)
            {
                EventSystems.IPointerClickHandler[] t_handlers = t.gameObject._components.OfType<EventSystems.IPointerClickHandler>().ToArray();
                foreach (EventSystems.IPointerClickHandler h in t_handlers) h.OnPointerClick(new EventSystems.PointerEventData());
                if (t_handlers.Length > 0) return;
            }
        }

        /// <summary>The other object's collider enters the target's trigger.</summary>
        public static void Trigger(GameObject target, GameObject other)
        {
            Collider2D t_collider = other.GetComponent<Collider2D>() ?? other.AddComponent<Collider2D>();
            if (target.activeInHierarchy) target.SendMessage("OnTriggerEnter2D", t_collider);
        }

        /// <summary>Sends a message to every active behaviour (OnApplicationPause, OnApplicationQuit).</summary>
        public static void Broadcast(string message, object arg = null)
        {
            foreach (MonoBehaviour b in World.Behaviours(true)) World.Call(b, message, arg);
        }

        /// <summary>Resources.Load of the path gives a prefab whose Instantiate calls the builder.</summary>
        public static void Register(string path, Func<GameObject> builder)
        {
            World.assets[path] = new GameObject(path.Substring(path.LastIndexOf('/') + 1), builder);
        }

        public static void Register(string path, Object asset)
        {
            asset.name = path.Substring(path.LastIndexOf('/') + 1);
            World.assets[path] = asset;
        }

        /// <summary>The first object of the name, active ones only unless asked.</summary>
        public static GameObject Find(string name, bool includeInactive = false)
        {
            return World.objects.FirstOrDefault(o => o.name == name && (includeInactive || o.activeInHierarchy));
        }

        public static List<T> FindAll<T>() where T : Component
        {
            return World.objects.Where(o => o.activeInHierarchy).SelectMany(o => o._components.OfType<T>()).ToList();
        }

        /// <summary>Destroys every object and resets time and input, ready for a new scene.</summary>
        public static void Clear()
        {
            foreach (GameObject o in World.objects.ToArray()) Object.Destroy(o);
            World.destroys.Clear();
            World.assets.Clear();
            Time.timeScale = 1f;
            Camera.main = null;
            SetAxes(0, 0);
            SetMouse(false, Vector3.zero);
            Input._mouseLastFrame = false;
        }
    }
}

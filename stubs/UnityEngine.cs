// Stand-in for the Unity engine (UnityEngine), not Unity itself: only the members that the game's scripts
// call, made to run them in Unity's order (Awake, OnEnable, Start, Update, OnDisable, coroutines, Invoke).
// Rendering, physics and sound are not simulated. Transforms have no rotation, and a parent's scale does
// not scale the positions of its children. The frames are run by the host through UnityEngine.Host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        string _name;
        internal bool _destroyed;

        public virtual string name { get { return _name; } set { _name = value; } }

        // Like Unity: a destroyed object compares equal to null and reads as false.
        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o._destroyed; }
        public static bool operator ==(Object a, Object b) { return (!a || !b) ? (!a && !b) : ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }

        /// <summary>A prefab from Resources.Load is built afresh; anything else gives null.</summary>
        public static Object Instantiate(Object original)
        {
            GameObject t_prefab = original as GameObject;
            // Unity clones any object it is given; here only a prefab registered through
            // Host.Register is built, and everything else returns null.
            return t_prefab != null && t_prefab._builder != null ? t_prefab._builder() : null;
        }

        /// <summary>
        /// With no delay the object is destroyed at once here, while Unity destroys it only after
        /// the current Update loop.
        /// </summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            if (t > 0f) World.destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
            else if (obj) obj.DestroyNow();
        }

        internal virtual void DestroyNow() { _destroyed = true; }

        /// <summary>
        /// Does nothing here, unlike Unity, which keeps the object through scene loads; Host.Clear
        /// destroys it with everything else.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal readonly Func<GameObject> _builder;
        bool _active = true;
        readonly bool _inWorld;

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            _inWorld = true;
            World.objects.Add(this);
        }

        internal GameObject(string name, Func<GameObject> builder)
        {
            this.name = name;
            _builder = builder;
            _active = false;
        }

        public Transform transform { get { return (Transform)_components[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return _active; } }
        public bool activeInHierarchy
        {
            get { return _active && _inWorld && !_destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (_active == value) return;
            bool t_was = activeInHierarchy;
            _active = value;
            Refresh(t_was);
        }

        internal void Refresh(bool wasActive)
        {
            bool t_now = activeInHierarchy;
            if (!wasActive && t_now) Activate();
            else if (wasActive && !t_now) Deactivate();
        }

        void Activate()
        {
            foreach (Component c in _components.ToArray())
            {
                Behaviour b = c as Behaviour;
                if (b != null && activeInHierarchy) b.Wake();
            }
            foreach (Transform child in transform._children.ToArray())
            {
                if (child.gameObject._active && activeInHierarchy) child.gameObject.Activate();
            }
        }

        void Deactivate()
        {
            foreach (Component c in _components.ToArray())
            {
                Behaviour b = c as Behaviour;
                if (b != null) b.Sleep();
            }
            foreach (Transform child in transform._children.ToArray())
            {
                if (child.gameObject._active) child.gameObject.Deactivate();
            }
        }

        internal override void DestroyNow()
        {
            if (activeInHierarchy) Deactivate();
            foreach (Transform child in transform._children.ToArray()) child.gameObject.DestroyNow();
            foreach (Component c in _components) c._destroyed = true;
            if (transform.parent != null) transform.parent._children.Remove(transform);
            World.objects.Remove(this);
            base.DestroyNow();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T t_component = new T();
            t_component._gameObject = this;
            _components.Add(t_component);
            Behaviour b = t_component as Behaviour;
            if (b != null && activeInHierarchy) b.Wake();
            return t_component;
        }

        public T GetComponent<T>() { return _components.OfType<T>().FirstOrDefault(); }

        /// <summary>
        /// Finds this object's own components even when it is inactive, and searches any child
        /// whose activeSelf is true; Unity's default returns only components on objects active in
        /// the hierarchy.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            T t_found = GetComponent<T>();
            foreach (Transform child in transform._children)
            {
                if (t_found != null) break;
                if (child.gameObject.activeSelf) t_found = child.gameObject.GetComponentInChildren<T>();
            }
            return t_found;
        }

        /// <summary>
        /// A component without the method is skipped silently, unlike Unity's default
        /// RequireReceiver, which logs an error when nothing receives the message.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (Behaviour b in _components.OfType<Behaviour>().ToArray()) World.Call(b, methodName, value);
        }
    }

    public class Component : Object
    {
        internal GameObject _gameObject;
        public GameObject gameObject { get { return _gameObject; } }
        public Transform transform { get { return _gameObject.transform; } }
        public override string name { get { return _gameObject.name; } set { _gameObject.name = value; } }
        public T GetComponent<T>() { return _gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return _gameObject.GetComponentInChildren<T>(); }

        internal override void DestroyNow()
        {
            Behaviour b = this as Behaviour;
            if (b != null) b.Sleep();
            _gameObject._components.Remove(this);
            base.DestroyNow();
        }
    }

    public class Behaviour : Component
    {
        internal bool _awoken, _enabledCalled, _started;

        internal void Wake()
        {
            if (!_awoken)
            {
                _awoken = true;
                World.Call(this, "Awake", null);
            }
            if (!_enabledCalled && gameObject.activeInHierarchy && !_destroyed)
            {
                _enabledCalled = true;
                World.Call(this, "OnEnable", null);
            }
        }

        internal virtual void Sleep()
        {
            if (!_enabledCalled) return;
            _enabledCalled = false;
            World.Call(this, "OnDisable", null);
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal readonly List<Coroutine> _routines = new List<Coroutine>();
        internal readonly List<KeyValuePair<string, float>> _invokes = new List<KeyValuePair<string, float>>();

        /// <summary>Runs the routine to its first yield at once. An inactive object starts none.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine t_routine = new Coroutine(routine);
            _routines.Add(t_routine);
            if (!t_routine.Step()) _routines.Remove(t_routine);
            return t_routine;
        }

        public void StopAllCoroutines() { _routines.Clear(); }

        public void Invoke(string methodName, float time)
        {
            _invokes.Add(new KeyValuePair<string, float>(methodName, Time.time + time));
        }

        public bool IsInvoking(string methodName) { return _invokes.Exists(i => i.Key == methodName); }
        public void CancelInvoke(string methodName) { _invokes.RemoveAll(i => i.Key == methodName); }

        internal override void Sleep()
        {
            base.Sleep();
            StopAllCoroutines();
        }
    }

    public sealed class Coroutine
    {
        readonly IEnumerator _routine;
        float _resumeAt;
        int _frame;

        internal Coroutine(IEnumerator routine) { _routine = routine; }

        internal bool Due { get { return World.frame > _frame && Time.time >= _resumeAt - World.EPSILON; } }

        /// <summary>Runs to the next yield; false once the routine has ended.</summary>
        internal bool Step()
        {
            if (!_routine.MoveNext()) return false;
            WaitForSeconds t_wait = _routine.Current as WaitForSeconds;
            // Any yield other than WaitForSeconds waits only until the next frame here, including
            // a nested coroutine, which Unity would wait on until it ends.
            _resumeAt = Time.time + (t_wait != null ? t_wait._seconds : 0f);
            _frame = World.frame;
            return true;
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float _seconds;
        public WaitForSeconds(float seconds) { _seconds = seconds; }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> _children = new List<Transform>();
        Transform _parent;

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;

        public Vector3 position
        {
            get { return _parent == null ? localPosition : _parent.position + localPosition; }
            set { localPosition = _parent == null ? value : value - _parent.position; }
        }

        /// <summary>Setting the parent keeps the world position, as in Unity.</summary>
        public Transform parent
        {
            get { return _parent; }
            set
            {
                Vector3 t_position = position;
                bool t_was = gameObject.activeInHierarchy;
                if (_parent != null) _parent._children.Remove(this);
                _parent = value;
                if (value != null) value._children.Add(this);
                position = t_position;
                gameObject.Refresh(t_was);
            }
        }

        public int childCount { get { return _children.Count; } }
        public Transform GetChild(int index) { return _children[index]; }
        /// <summary>
        /// Only direct children are matched by exact name, unlike Unity, which also accepts a path
        /// such as "a/b".
        /// </summary>
        public Transform Find(string n) { return _children.FirstOrDefault(c => c.name == n); }
        public void Translate(Vector3 translation) { position += translation; }
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero { get { return new Vector2(0, 0); } }
        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }
        public Vector2 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }
        public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
        public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
        public static Vector2 operator /(Vector2 a, float d) { return new Vector2(a.x / d, a.y / d); }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
        public override string ToString() { return string.Format("({0:F2}, {1:F2})", x, y); }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 down { get { return new Vector3(0, -1, 0); } }
        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static Vector3 operator *(float d, Vector3 a) { return a * d; }
        public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).magnitude < 1e-5f; }
        public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
        public override bool Equals(object o) { return o is Vector3 && this == (Vector3)o; }
        public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() ^ z.GetHashCode(); }
        public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * Mathf.Clamp(t, 0f, 1f); }

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            float t_distance = Distance(current, target);
            return t_distance <= maxDistanceDelta || t_distance == 0f ? target : current + (target - current) * (maxDistanceDelta / t_distance);
        }

        public override string ToString() { return string.Format("({0:F2}, {1:F2}, {2:F2})", x, y, z); }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
    }

    public static class Random
    {
        static readonly System.Random _random = new System.Random();
        /// <summary>The max is excluded.</summary>
        public static int Range(int min, int max) { return max <= min ? min : _random.Next(min, max); }
        /// <summary>
        /// The max can never be returned here, because NextDouble stays below 1; Unity's float
        /// Range includes the max.
        /// </summary>
        public static float Range(float min, float max) { return min + (float)_random.NextDouble() * (max - min); }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale { get; set; } = 1f;
    }

    public static class Input
    {
        internal static float _horizontal, _vertical;
        internal static bool _mouse, _mouseLastFrame;

        public static Vector3 mousePosition { get; internal set; }
        /// <summary>
        /// An axis other than Horizontal or Vertical reads 0 here, while Unity throws for an axis
        /// that is not set up.
        /// </summary>
        public static float GetAxisRaw(string axisName) { return axisName == "Horizontal" ? _horizontal : axisName == "Vertical" ? _vertical : 0f; }
        /// <summary>
        /// Only button 0 is modelled, so buttons 1 and 2 always read false, unlike Unity.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && _mouse; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && _mouse && !_mouseLastFrame; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && !_mouse && _mouseLastFrame; }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1080 by 1920 until Host.SetPlatform changes it; Unity reports the real screen.
        /// </summary>
        public static int width { get; internal set; } = 1080;
        public static int height { get; internal set; } = 1920;
    }

    public static class Application
    {
        /// <summary>
        /// A folder under the system temp path unless Host.SetPlatform sets one, not Unity's
        /// per-app data folder.
        /// </summary>
        public static string persistentDataPath { get; internal set; } = Path.Combine(Path.GetTempPath(), "game-data");
        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
        public static bool isMobilePlatform { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
        /// <summary>
        /// Written exactly like Log here; Unity's console marks it as an error.
        /// </summary>
        public static void LogError(object message) { Console.Error.WriteLine(message); }
    }

    public static class Resources
    {
        public static Object Load(string path) { return Load(path, typeof(Object)); }

        /// <summary>What the host registered under the path, else a text file under the output's Resources/.</summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            Object t_asset;
            World.assets.TryGetValue(path, out t_asset);
            foreach (string t_extension in new[] { ".json", ".txt" })
            {
                string t_file = Path.Combine(AppContext.BaseDirectory, "Resources", path + t_extension);
                if (t_asset == null && File.Exists(t_file)) t_asset = new TextAsset(File.ReadAllText(t_file)) { name = Path.GetFileName(path) };
            }
            return systemTypeInstance.IsInstanceOfType(t_asset) ? t_asset : null;
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; private set; }
    }

    public class Sprite : Object { }
    public class AudioClip : Object { }

    /// <summary>Records what it is told; nothing is heard.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true for good here; in Unity it turns false once the clip ends.
        /// </summary>
        public void Play() { isPlaying = true; }
    }

    public class SpriteRenderer : Behaviour
    {
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> _bools = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) { _bools[name] = value; }
    }

    public class Collider : Component { }
    public class Collider2D : Component { }

    public class Camera : Behaviour
    {
        public static Camera main { get; internal set; }
        public float orthographicSize = 5f;

        /// <summary>
        /// The last camera to wake becomes main here, while Unity's Camera.main is the enabled
        /// camera tagged MainCamera.
        /// </summary>
        void Awake() { main = this; }

        /// <summary>Orthographic: screen pixels map linearly onto the camera's view.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float t_halfWidth = orthographicSize * Screen.width / Screen.height;
            Vector3 t_eye = transform.position;
            return new Vector3(t_eye.x + (position.x / Screen.width * 2f - 1f) * t_halfWidth,
                t_eye.y + (position.y / Screen.height * 2f - 1f) * orthographicSize, t_eye.z + position.z);
        }
    }
}

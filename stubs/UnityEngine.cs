// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI): only what the game's scripts and the
// console host call. Frames, the life cycle, level loading, Resources, a box raycast and PlayerPrefs
// in memory; no physics engine, renderer, sound or phone.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>The stand-in's own player loop: the host registers its scene builders and runs the frames.</summary>
    public static class Engine
    {
        public const float FrameTime = 1f / 60;
        public static readonly Dictionary<int, Action> Scenes = new Dictionary<int, Action>();
        public static readonly List<GameObject> World = new List<GameObject>();
        public static string Pressed;
        internal static bool loading;
        internal static float now;
        internal static int? pendingLevel;
        internal static readonly List<(MonoBehaviour owner, string name, float due, Action action)> timers = new List<(MonoBehaviour, string, float, Action)>();

        /// <summary>Launches the game afresh on the given scene: nothing of an earlier run is kept.</summary>
        public static void Start(int level)
        {
            World.ForEach(g => g.kept = false);
            Load(level);
        }

        static void Load(int level)
        {
            World.ForEach(g => g.destroyed = !g.transform.root.gameObject.kept);
            World.RemoveAll(g => g.destroyed);
            timers.RemoveAll(t => t.owner.Destroyed);
            Application.loadedLevel = level;
            loading = true;
            Scenes[level]();
            loading = false;
            foreach (GameObject g in World.ToArray())
                foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToArray())
                    if (!b.awoken && g.activeInHierarchy) Enable(b);
        }

        public static void Frame()
        {
            now += Time.deltaTime;
            foreach (MonoBehaviour b in Live()) if (!b.started) { b.started = true; Send(b, "Start"); }
            foreach (MonoBehaviour b in Live()) if (b.started) Send(b, "Update");
            foreach (var t in timers.Where(t => t.due <= now).ToArray()) if (timers.Remove(t) && !t.owner.Destroyed) t.action();
            // Bodies only move by their velocity each frame, with no gravity, drag or collision,
            // unlike Unity's physics.
            foreach (Rigidbody r in World.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Rigidbody>()).ToArray())
                if (!r.isKinematic) r.transform.position += r.velocity * Time.deltaTime;
            foreach (MonoBehaviour b in Live()) if (b.started) Send(b, "LateUpdate");
            // OnGUI runs once per frame here, whereas Unity may call it several times a frame for
            // its layout and input events.
            foreach (MonoBehaviour b in Live()) Send(b, "OnGUI");
            Pressed = null;
            if (pendingLevel is int level) { pendingLevel = null; Load(level); }
        }

        static IEnumerable<MonoBehaviour> Live() => World.ToArray().SelectMany(g => g.components.OfType<MonoBehaviour>().ToArray())
            .Where(b => b.enabled && !b.Destroyed && b.gameObject.activeInHierarchy);

        internal static void Wake(GameObject g)
        {
            if (loading) return;
            foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToArray()) Enable(b);
            foreach (Transform child in g.transform.children.ToArray()) if (child.gameObject.activeSelf) Wake(child.gameObject);
        }

        internal static void Enable(MonoBehaviour b)
        {
            if (!b.awoken) { b.awoken = true; Send(b, "Awake"); }
            if (b.enabled) Send(b, "OnEnable");
        }

        /// <summary>Calls a message by name, public or not; an exception is logged and the frame goes on, as in Unity.</summary>
        internal static bool Send(MonoBehaviour b, string name, object value = null)
        {
            MethodInfo m = b.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null) return false;
            try { m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { value }); }
            catch (TargetInvocationException e) { Console.WriteLine(e.InnerException); }
            return true;
        }
    }

    public class Object
    {
        public string name;
        internal virtual bool Destroyed => false;

        // As in Unity, an object destroyed with its scene equals null.
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || (a is null || a.Destroyed) && (b is null || b.Destroyed);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => base.Equals(o);
        public override int GetHashCode() => base.GetHashCode();

        public static Object FindObjectOfType(Type type) =>
            Engine.World.Where(g => g.activeInHierarchy).SelectMany(g => g.components).FirstOrDefault(type.IsInstanceOfType);

        public static void DontDestroyOnLoad(Object target) => ((target as GameObject) ?? ((Component)target).gameObject).kept = true;
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool kept, destroyed;
        bool active = true;
        public string tag = "Untagged";
        public Transform transform;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Engine.World.Add(this);
            AddComponent(typeof(Transform));
            foreach (Type type in components) AddComponent(type);
        }

        internal override bool Destroyed => destroyed;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            active = value;
            if (!was && activeInHierarchy) Engine.Wake(this);
        }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            if (c is Transform t) { components.Remove(transform); transform = t; }
            components.Add(c);
            if (!Engine.loading && activeInHierarchy && c is MonoBehaviour b) Engine.Enable(b);
            return c;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponentsInChildren<T>() => components.OfType<T>()
            .Concat(transform.children.Where(c => c.gameObject.activeSelf).SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();

        /// <summary>
        /// Only the whole name is matched here, whereas Unity treats a name containing / as a path
        /// through the hierarchy.
        /// </summary>
        public static GameObject Find(string name) => Engine.World.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        public void SendMessage(string methodName, object value = null)
        {
            bool received = false;
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToArray()) received |= Engine.Send(b, methodName, value);
            if (!received) Debug.Log("SendMessage " + methodName + " has no receiver!");
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        internal override bool Destroyed => gameObject.destroyed;
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public AudioSource audio => GetComponent<AudioSource>();
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
    }

    public class Behaviour : Component { public bool enabled = true; }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void Invoke(string methodName, float time) => Engine.timers.Add((this, methodName, Engine.now + time, () => Engine.Send(this, methodName)));
        public void CancelInvoke(string methodName) => Engine.timers.RemoveAll(t => t.owner == this && t.name == methodName);
        public void StartCoroutine(string methodName) => StartCoroutine((IEnumerator)GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(this, null));

        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext()) Engine.timers.Add((this, null, Engine.now + ((routine.Current as WaitForSeconds)?.seconds ?? 0), () => StartCoroutine(routine)));
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent => parentTransform;
        public Transform root => parent == null ? this : parent.root;
        public Vector3 forward => rotation * Vector3.forward;
        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            Vector3 p = position;
            Quaternion r = rotation;
            parentTransform?.children.Remove(this);
            parentTransform = parent;
            parent?.children.Add(this);
            if (worldPositionStays) { position = p; rotation = r; }
        }

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public void LookAt(Transform target) => rotation = Quaternion.LookRotation(target.position - position);
    }

    public class RectTransform : Transform
    {
        /// <summary>
        /// This is simply localPosition here. Unity measures it from the RectTransform's anchors,
        /// so the two differ unless the anchors sit at the parent's pivot.
        /// </summary>
        public Vector3 anchoredPosition3D { get => localPosition; set => localPosition = value; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);

        public float this[int i]
        {
            get => i == 0 ? x : i == 1 ? y : z;
            set { if (i == 0) x = value; else if (i == 1) y = value; else z = value; }
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

        public static Quaternion identity => new Quaternion(0, 0, 0, 1);
        public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

        // Unity's order: about z, then x, then y.
        public static Quaternion Euler(float x, float y, float z) => Axis(new Vector3(0, 1, 0), y) * Axis(new Vector3(1, 0, 0), x) * Axis(new Vector3(0, 0, 1), z);

        static Quaternion Axis(Vector3 axis, float degrees)
        {
            float s = (float)Math.Sin(degrees * Math.PI / 360);
            return new Quaternion(axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos(degrees * Math.PI / 360));
        }

        public static Quaternion LookRotation(Vector3 forward) => Euler(
            -(float)(Math.Atan2(forward.y, Math.Sqrt(forward.x * forward.x + forward.z * forward.z)) * 180 / Math.PI),
            (float)(Math.Atan2(forward.x, forward.z) * 180 / Math.PI), 0);

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            Quaternion p = q * new Quaternion(v.x, v.y, v.z, 0) * Inverse(q);
            return new Vector3(p.x, p.y, p.z);
        }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color black => new Color(0, 0, 0, 1);
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public struct Bounds
    {
        public Vector3 center, size;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
        public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
        public static float MoveTowards(float current, float target, float maxDelta) =>
            Math.Abs(target - current) <= maxDelta ? target : current + Math.Sign(target - current) * maxDelta;
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Time
    {
        public static float timeScale = 1;
        /// <summary>
        /// This is a fixed 1/60 second scaled by timeScale, whereas Unity measures the real time of
        /// each frame.
        /// </summary>
        public static float deltaTime => Engine.FrameTime * timeScale;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    /// <summary>The phone's storage, kept in memory.</summary>
    public static class PlayerPrefs
    {
        public static readonly SortedDictionary<string, object> All = new SortedDictionary<string, object>();
        public static int GetInt(string key, int defaultValue = 0) => All.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static void SetInt(string key, int value) => All[key] = value;
        public static string GetString(string key, string defaultValue = "") => All.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static void SetString(string key, string value) => All[key] = value;
        /// <summary>
        /// Save does nothing, since prefs live in memory for the run only, while Unity writes them
        /// to the device's storage.
        /// </summary>
        public static void Save() { }
        public static void DeleteAll() => All.Clear();
    }

    public enum RuntimePlatform { Android }

    public static class Application
    {
        /// <summary>
        /// This is always Android, whatever machine runs it.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static int loadedLevel { get; internal set; }
        public static void LoadLevel(int index) => Engine.pendingLevel = index;
    }

    /// <summary>One object per file under the output folder's Resources/, named after the file.</summary>
    public static class Resources
    {
        /// <summary>
        /// A file's contents are never read: an object of the requested type is made with only its
        /// name set, unlike Unity, which loads the asset itself.
        /// </summary>
        public static Object Load(string path, Type type) =>
            Files(Path.GetDirectoryName(path)).Where(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path)).Select(f => Make(f, type)).FirstOrDefault();

        public static T[] LoadAll<T>(string path) where T : Object => Files(path).Select(f => (T)Make(f, typeof(T))).ToArray();

        static IEnumerable<string> Files(string folder)
        {
            string path = Path.Combine(AppContext.BaseDirectory, "Resources", folder);
            return Directory.Exists(path) ? Directory.GetFiles(path).OrderBy(f => f, StringComparer.Ordinal) : Enumerable.Empty<string>();
        }

        static Object Make(string file, Type type)
        {
            Object o = (Object)Activator.CreateInstance(type);
            o.name = Path.GetFileNameWithoutExtension(file);
            return o;
        }
    }

    public struct RaycastHit { public BoxCollider collider; }

    /// <summary>An axis-aligned box of the given size around its object.</summary>
    public class BoxCollider : Component { public Vector3 size = new Vector3(1, 1, 1); }

    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            // Only BoxColliders are tested, as boxes aligned to the world axes that ignore
            // rotation and scale, whereas Unity tests every collider in its true pose.
            foreach (BoxCollider box in Engine.World.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<BoxCollider>()))
            {
                float near = 0, far = maxDistance;
                for (int i = 0; i < 3; i++)
                {
                    float min = box.transform.position[i] - box.size[i] / 2 - origin[i], max = min + box.size[i];
                    if (direction[i] == 0) { if (min > 0 || max < 0) far = -1; continue; }
                    near = Math.Max(near, Math.Min(min / direction[i], max / direction[i]));
                    far = Math.Min(far, Math.Max(min / direction[i], max / direction[i]));
                }
                // An origin inside a box gives a hit at distance 0, whereas Unity's raycast does
                // not detect a collider it starts inside.
                if (near <= far) { hitInfo.collider = box; maxDistance = near; }
            }
            return hitInfo.collider != null;
        }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public Vector3 velocity;
    }

    public class Camera : Behaviour
    {
        public static Camera main => Engine.World.FirstOrDefault(g => g.tag == "MainCamera" && g.activeInHierarchy)?.GetComponent<Camera>();
    }

    public class Light : Behaviour { }
    public class Renderer : Component { public Bounds bounds; }
    public class Sprite : Object { }
    public class AudioClip : Object { }
    public class Texture2D : Object { public static readonly Texture2D whiteTexture = new Texture2D(); }
    public enum AudioRolloffMode { Logarithmic, Linear }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public AudioRolloffMode rolloffMode;
        /// <summary>
        /// Neither call makes a sound here, unlike Unity, which plays the clip.
        /// </summary>
        public void Play() { }
        public void PlayOneShot(AudioClip clip) { }
    }

    public static class Input
    {
        /// <summary>The phone's tilt, set by the host.</summary>
        public static Vector3 acceleration;
    }

    public static class Screen
    {
        /// <summary>
        /// The screen is a fixed 1280 by 720, unlike Unity, where these values follow the real
        /// display.
        /// </summary>
        public static int width = 1280, height = 720;
    }

    public static class GUI
    {
        public static Color color;
        /// <summary>
        /// This is true when the host's gui command named this text, whatever the rect, whereas
        /// Unity returns true when the button is clicked.
        /// </summary>
        public static bool Button(Rect position, string text) => text == Engine.Pressed;
        public static void DrawTexture(Rect position, Texture2D image) { }
    }

    public class HideInInspector : Attribute { }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour { public string text = ""; }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            Action listeners;
            public void AddListener(Action call) => listeners += call;
            public void Invoke() => listeners?.Invoke();
        }
    }
}

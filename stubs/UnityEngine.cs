// Stand-in for the Unity engine (UnityEngine), which can't be had outside Unity: only the members
// that src/, the example and the tests call, plus Host, the small player loop that Unity would run.
// Nothing is rendered or played; GUI records what it would draw.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
#pragma warning disable 660, 661
    public class Object
    {
        public string name;
        internal bool destroyed;

        internal virtual bool Gone { get { return destroyed; } }

        // Unity's == treats a destroyed object as null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.Gone, bNull = ReferenceEquals(b, null) || b.Gone;
            return aNull || bNull ? aNull == bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        // Clones a GameObject with its components, as a prefab is instantiated.
        public static Object Instantiate(Object original)
        {
            // Only a GameObject can be cloned here; any other Object throws InvalidCastException.
            // Unity also clones components and assets.
            GameObject source = (GameObject)original;
            GameObject copy = new GameObject(source.name + "(Clone)") { tag = source.tag };
            copy.transform.position = source.transform.position;
            copy.transform.localScale = source.transform.localScale;
            copy.transform.forward = source.transform.forward;
            foreach (Component c in source.components.Where(c => !(c is Transform)))
            {
                Component clone = (Component)c.MemberwiseClone();
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            return copy;
        }

        public static void Destroy(Object obj)
        {
            // Destruction takes effect at once, so the object equals null straight away. Unity
            // destroys it only after the current Update loop.
            obj.destroyed = true;
            GameObject.scene.Remove(obj as GameObject);
        }
    }
#pragma warning restore 660, 661

    public class GameObject : Object
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public readonly Transform transform;
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            scene.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            foreach (RequireComponent required in typeof(T).GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (!components.Any(required.type.IsInstanceOfType))
                    Add((Component)Activator.CreateInstance(required.type));
            }
            return (T)Add(new T());
        }

        Component Add(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            return components.OfType<T>().FirstOrDefault(c => c != null);
        }

        // Calls the method, public or private, on every component that has it.
        public void SendMessage(string methodName, object value = null)
        {
            bool received = false;
            foreach (Component c in components.ToArray())
                received |= Host.Call(c, methodName, value);
            if (!received)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public void SetActive(bool value) { activeSelf = value; }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } }

        internal override bool Gone { get { return destroyed || gameObject.destroyed; } }

        public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 localScale = Vector3.one;
        public Vector3 forward = Vector3.forward;

        // Turns a local direction by the facing, with the world's up kept upright.
        public Vector3 TransformDirection(Vector3 direction)
        {
            Vector3 f = forward.normalized;
            Vector3 right = Vector3.Cross(new Vector3(0, 1, 0), f);
            right = right.magnitude < 1e-6f ? new Vector3(1, 0, 0) : right.normalized;
            return right * direction.x + Vector3.Cross(f, right) * direction.y + f * direction.z;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void StartCoroutine(IEnumerator routine) { Host.Start(this, routine); }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public Rect rect = new Rect(0, 0, 1, 1);

        public static Camera main
        {
            get
            {
                return GameObject.scene.Where(g => g.activeSelf && g.tag == "MainCamera")
                    .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
            }
        }
    }

    public class AudioListener : Behaviour { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool isPlaying { get; private set; }

        /// <summary>
        /// This only sets a flag: no clip is played, and isPlaying stays true until Stop. In Unity
        /// it turns false when a non-looping clip ends.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class AudioClip : Object { }

    public class Texture : Object { }

    public class Texture2D : Texture
    {
        public readonly int width, height;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class GUIText : Behaviour
    {
        public string text = "";
        public Color color = Color.white;
        public Vector2 pixelOffset;
    }

    public class SphereCollider : Component { }

    public static class GUI
    {
        // What OnGUI drew this frame, and the clicks that the host queued for it (top-left coordinates).
        public static readonly List<(Rect position, Texture image)> drawn = new List<(Rect, Texture)>();
        internal static readonly List<Vector2> clicks = new List<Vector2>();

        public static void DrawTexture(Rect position, Texture image) { drawn.Add((position, image)); }

        /// <summary>
        /// This is true when a queued click falls in the rectangle, and nothing is drawn or read
        /// from mouse or touch, unlike Unity.
        /// </summary>
        public static bool Button(Rect position, string text) { return clicks.Any(position.Contains); }
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        public bool Contains(Vector2 point)
        {
            return point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;
        }
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public float magnitude { get { return (float)Math.Sqrt(Dot(this, this)); } }
        public Vector3 normalized { get { return this * (1 / magnitude); } }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
        public static Vector3 Cross(Vector3 a, Vector3 b)
        {
            return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color red { get { return new Color(1, 0, 0); } }
        public static Color white { get { return new Color(1, 1, 1); } }
    }

    public struct RaycastHit
    {
        public Transform transform;
        public float distance;
    }

    public static class Physics
    {
        // Hits the nearest active object with a SphereCollider (radius 0.5 times localScale.x); a
        // sphere that the ray starts inside is not hit.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit)
        {
            hit = new RaycastHit { distance = float.MaxValue };
            Vector3 d = direction.normalized;
            foreach (GameObject g in GameObject.scene.Where(g => g.activeSelf && g.GetComponent<SphereCollider>() != null))
            {
                Vector3 toCentre = g.transform.position - origin;
                // The radius is half the x scale, because SphereCollider has no radius or centre
                // here. Unity uses the collider's radius and centre and its largest scale axis.
                float r = 0.5f * g.transform.localScale.x, along = Vector3.Dot(toCentre, d);
                float apart = Vector3.Dot(toCentre, toCentre) - along * along;
                if (toCentre.magnitude < r || along < 0 || apart > r * r)
                    continue;
                float distance = along - (float)Math.Sqrt(r * r - apart);
                if (distance < hit.distance)
                    hit = new RaycastHit { transform = g.transform, distance = distance };
            }
            return hit.transform != null;
        }
    }

    public static class Mathf
    {
        public static float Lerp(float a, float b, float t) { return a + (b - a) * Math.Clamp(t, 0, 1); }
    }

    public static class Time
    {
        public static float deltaTime;
    }

    public static class Screen
    {
        public static int width = 1920, height = 1080;
        public static int sleepTimeout;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Cursor
    {
        public static bool visible = true;
    }

    public enum TextAnchor { MiddleLeft, MiddleCenter }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public readonly Type type;

        public RequireComponent(Type type) { this.type = type; }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    // Saved settings, kept in memory.
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key) { return values.TryGetValue(key, out object v) && v is int i ? i : 0; }
        public static float GetFloat(string key) { return values.TryGetValue(key, out object v) && v is float f ? f : 0; }
        public static string GetString(string key) { return values.TryGetValue(key, out object v) && v is string s ? s : ""; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static void SetFloat(string key, float value) { values[key] = value; }
        public static void SetString(string key, string value) { values[key] = value; }
        public static void DeleteAll() { values.Clear(); }
    }

    public static class Application
    {
        // The build index last asked for; the host builds that scene.
        public static int loadedLevel = -1;

        public static void LoadLevel(int index)
        {
            // Only the index changes, at once, and no scene is loaded. Unity loads the scene, and
            // loadedLevel gives the new index only after that load.
            loadedLevel = index;
            Debug.Log("LoadLevel(" + index + ")");
        }

        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
        public static void Quit() { Debug.Log("Application.Quit"); }
    }

    public static class Resources
    {
        // The project's Resources folders: the Fibrum SDK ships its sensor prefab there.
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>
        {
            { "FibrumResources/VRSensor", VRSensor.Prefab() },
        };

        public static Object Load(string path, Type type) { return assets.GetValueOrDefault(path); }
    }

    // The player loop that Unity runs (stand-in only, not Unity API).
    public static class Host
    {
        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public float wait;
        }

        static readonly List<Routine> routines = new List<Routine>();

        // One frame: Start once before a script's first Update, Update, the coroutines, LateUpdate, OnGUI.
        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Routine[] running = routines.ToArray();
            // No Awake or OnEnable is ever sent here, unlike Unity, which calls them before Start.
            foreach (MonoBehaviour s in Scripts().Where(s => !s.started))
            {
                s.started = true;
                Call(s, "Start");
            }
            foreach (MonoBehaviour s in Scripts().Where(s => s.started))
                Call(s, "Update");
            foreach (Routine r in running)
            {
                // Here only a destroyed owner stops a coroutine; a deactivated GameObject's
                // coroutines keep running. Unity stops them on SetActive(false).
                if (r.owner == null || (r.wait -= deltaTime) > 0)
                    continue;
                if (!Step(r))
                    routines.Remove(r);
            }
            foreach (MonoBehaviour s in Scripts())
                Call(s, "LateUpdate");
            GUI.drawn.Clear();
            foreach (MonoBehaviour s in Scripts())
                Call(s, "OnGUI");
            GUI.clicks.Clear();
        }

        // Queues a click for the next frame's OnGUI, in GUI coordinates from the top left.
        public static void Click(float x, float y) { GUI.clicks.Add(new Vector2(x, y)); }

        // Leaves the current scene before the host builds the next one.
        public static void NewScene()
        {
            GameObject.scene.Clear();
            routines.Clear();
            GUI.drawn.Clear();
        }

        internal static void Start(MonoBehaviour owner, IEnumerator steps)
        {
            Routine r = new Routine { owner = owner, steps = steps };
            if (Step(r))
                routines.Add(r);
        }

        static bool Step(Routine r)
        {
            if (!r.steps.MoveNext())
                return false;
            r.wait = r.steps.Current is WaitForSeconds w ? w.seconds : 0;
            return true;
        }

        static List<MonoBehaviour> Scripts()
        {
            return GameObject.scene.Where(g => g.activeSelf).SelectMany(g => g.components)
                .OfType<MonoBehaviour>().Where(s => s.enabled && s != null).ToList();
        }

        internal static bool Call(Component target, string method, object value = null)
        {
            MethodInfo m = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null)
                return false;
            // An exception in a script propagates and ends the frame. Unity logs it and goes on
            // with the other scripts.
            m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { value }, null);
            return true;
        }
    }
}

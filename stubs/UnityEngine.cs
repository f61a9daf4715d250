// Stand-in for the Unity engine: only the members that src/ and the example call. Engine plays
// the engine's frame (../README.md); the renderer, sound device and editor are not rebuilt, so
// Gizmos, Debug.DrawLine, AudioSource, Animator, QualitySettings, Sprite and Texture keep state only.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        static int frame;
        static List<(IEnumerator routine, float until, int frame)> routines = new List<(IEnumerator, float, int)>();
        static HashSet<(BoxCollider own, BoxCollider other)> contacts = new HashSet<(BoxCollider, BoxCollider)>();

        // Clears the last scene's state, as loading a scene does.
        public static void Clear()
        {
            GameObject.all.Clear();
            routines.Clear();
            contacts.Clear();
            Time.time = 0;
            Time.timeScale = 1;
            Input.touches = new Touch[0];
            Input.acceleration = new Vector3();
        }

        // One frame: Awake then Start for new behaviours, time, the physics step (FixedUpdate, bodies
        // move, trigger and collision messages), Update, coroutines, LateUpdate.
        public static void Frame(float step)
        {
            List<MonoBehaviour> fresh = Behaviours().Where(b => !b.started).ToList();
            fresh.ForEach(b => Send(b, "Awake"));
            fresh.ForEach(b => { b.started = true; Send(b, "Start"); });
            frame++;
            Time.deltaTime = step * Time.timeScale;
            Time.time += Time.deltaTime;
            // The physics step runs once per frame with that frame's deltaTime, unlike Unity,
            // which runs FixedUpdate on its own fixed timestep zero or more times per frame.
            if (Time.deltaTime > 0)
                PhysicsStep();
            SendAll("Update");
            var due = routines.Where(r => r.frame < frame && r.until <= Time.time).ToList();
            routines.RemoveAll(due.Contains);
            due.ForEach(r => Resume(r.routine));
            SendAll("LateUpdate");
        }

        internal static void Resume(IEnumerator routine)
        {
            if (routine.MoveNext())
                routines.Add((routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0), frame));
        }

        static List<MonoBehaviour> Behaviours()
        {
            return GameObject.all.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
        }

        internal static IEnumerable<BoxCollider> Colliders()
        {
            return GameObject.all.Where(o => o.active).SelectMany(o => o.components).OfType<BoxCollider>().Where(c => c.enabled);
        }

        static void SendAll(string message)
        {
            foreach (MonoBehaviour b in Behaviours())
                if (b.enabled && b.gameObject.active)
                    Send(b, message);
        }

        static void Send(Component c, string message, object argument = null)
        {
            MethodInfo method = c.GetType().GetMethod(message, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            method?.Invoke(c, method.GetParameters().Length == 0 ? null : new[] { argument });
        }

        static void PhysicsStep()
        {
            SendAll("FixedUpdate");
            List<Rigidbody> bodies = GameObject.all.Where(o => o.active).Select(o => o.GetComponent(typeof(Rigidbody))).OfType<Rigidbody>().ToList();
            foreach (Rigidbody body in bodies)
            {
                body.transform.position += body.velocity * Time.deltaTime;
                float turn = body.angularVelocity.magnitude * Time.deltaTime * Mathf.Rad2Deg;
                if (turn > 0)
                    body.transform.rotation = Quaternion.AngleAxis(turn, body.angularVelocity) * body.transform.rotation;
            }
            var now = new HashSet<(BoxCollider own, BoxCollider other)>();
            foreach (BoxCollider own in bodies.Select(b => b.GetComponent(typeof(BoxCollider))).OfType<BoxCollider>())
                foreach (BoxCollider other in Colliders())
                    if (other.gameObject != own.gameObject && own.Overlaps(other))
                        now.Add((own, other));
            var was = contacts;
            contacts = now;
            foreach (var c in now)
                Contact(c.own, c.other, was.Contains(c) ? "Stay" : "Enter");
            foreach (var c in was.Where(c => !now.Contains(c)))
                Contact(c.own, c.other, "Exit");
        }

        static void Contact(BoxCollider own, BoxCollider other, string phase)
        {
            // Trigger messages go only to the behaviours of the body's own object, and collisions
            // send only OnCollisionEnter with an empty Collision; Unity also messages the
            // trigger's object and sends Stay and Exit for collisions.
            foreach (MonoBehaviour b in own.gameObject.components.OfType<MonoBehaviour>().ToList())
                if (other.isTrigger)
                    Send(b, "OnTrigger" + phase, other);
                else if (phase == "Enter")
                    Send(b, "OnCollisionEnter", new Collision());
        }
    }

    public class Object
    {
        string objectName;
        public virtual string name { get => objectName; set => objectName = value; }
    }

    public class GameObject : Object
    {
        internal static List<GameObject> all = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        bool activeSelf = true;
        public string tag = "Untagged";
        public Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            all.Add(this);
        }

        public bool active { get => activeSelf && (transform.parent == null || transform.parent.gameObject.active); set => activeSelf = value; }
        public void SetActive(bool value) => activeSelf = value;
        public GUITexture guiTexture => (GUITexture)GetComponent(typeof(GUITexture));
        public AudioSource audio => (AudioSource)GetComponent(typeof(AudioSource));
        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
        public static GameObject Find(string name) => all.FirstOrDefault(o => o.active && o.name == name);
        /// <summary>
        /// An undefined tag gives an empty array here; Unity throws for it.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => all.Where(o => o.active && o.tag == tag).ToArray();

        public T AddComponent<T>() where T : Component, new()
        {
            // Awake and Start wait for the next Engine.Frame, unlike Unity, which calls Awake
            // inside AddComponent.
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public Rigidbody rigidbody => (Rigidbody)GetComponent(typeof(Rigidbody));
        public AudioSource audio => gameObject.audio;
        public bool active { get => gameObject.active; set => gameObject.active = value; }
        public Component GetComponent(Type type) => gameObject.GetComponent(type);
        public Component GetComponent(string type) => gameObject.components.FirstOrDefault(c => c.GetType().Name == type);

        public T[] GetComponentsInChildren<T>()
        {
            IEnumerable<Transform> tree = new[] { transform }.Concat(transform.children.SelectMany(c => c.GetComponentsInChildren<Transform>()));
            return tree.SelectMany(t => t.gameObject.components.OfType<T>()).ToArray();
        }
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        // The child keeps its local pose and follows its parent.
        public Transform parent
        {
            get => parentTransform;
            // A null parent throws here, where Unity detaches the child.
            set { parentTransform = value; value.children.Add(this); }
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

        public Vector3 forward => rotation * new Vector3(0, 0, 1);
        public Vector3 right => rotation * new Vector3(1, 0, 0);
        public Vector3 up => rotation * new Vector3(0, 1, 0);
        public Vector3 InverseTransformPoint(Vector3 point) => Quaternion.Inverse(rotation) * (point - position);

        public void LookAt(Vector3 target)
        {
            Vector3 d = target - position;
            float yaw = (float)Math.Atan2(d.x, d.z), pitch = -(float)Math.Atan2(d.y, Math.Sqrt(d.x * d.x + d.z * d.z));
            rotation = Quaternion.AngleAxis(yaw * Mathf.Rad2Deg, new Vector3(0, 1, 0)) * Quaternion.AngleAxis(pitch * Mathf.Rad2Deg, new Vector3(1, 0, 0));
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        public void StartCoroutine(IEnumerator routine) => Engine.Resume(routine);
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    // An axis-aligned box around its object's position; rotation is left out.
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1, 1, 1);

        internal bool Overlaps(BoxCollider other)
        {
            Vector3 d = other.transform.position - transform.position;
            for (int i = 0; i < 3; i++)
                if (Math.Abs(d[i]) >= (size[i] + other.size[i]) / 2)
                    return false;
            return true;
        }

        // The distance along the ray to where it enters the box, or -1 when it misses or starts inside.
        internal float Entry(Vector3 origin, Vector3 direction)
        {
            Vector3 o = origin - transform.position;
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                float half = size[i] / 2;
                if (direction[i] == 0)
                {
                    if (Math.Abs(o[i]) > half)
                        return -1;
                    continue;
                }
                float a = (-half - o[i]) / direction[i], b = (half - o[i]) / direction[i];
                near = Math.Max(near, Math.Min(a, b));
                far = Math.Min(far, Math.Max(a, b));
            }
            return near <= far && near >= 0 ? near : -1;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
    }

    public class Collision
    {
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
    }

    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            Vector3 d = direction.normalized;
            foreach (BoxCollider box in Engine.Colliders())
            {
                float t = box.Entry(origin, d);
                if (t >= 0 && t <= maxDistance)
                {
                    maxDistance = t;
                    hitInfo = new RaycastHit { collider = box, point = origin + d * t };
                }
            }
            return hitInfo.collider != null;
        }
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public float magnitude => (float)Math.Sqrt(x * x + y * y);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public float this[int i] => i == 0 ? x : i == 1 ? y : z;
        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
        public Vector3 normalized => magnitude > 0 ? this * (1 / magnitude) : this;
        public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
        public static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public override string ToString() => FormattableString.Invariant($"({x:F1}, {y:F1}, {z:F1})");
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity => new Quaternion(0, 0, 0, 1);
        public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            Vector3 n = axis.normalized;
            double half = angle * Mathf.Deg2Rad / 2;
            float s = (float)Math.Sin(half);
            return new Quaternion(n.x * s, n.y * s, n.z * s, (float)Math.Cos(half));
        }

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            Vector3 u = new Vector3(q.x, q.y, q.z), t = Vector3.Cross(u, v) * 2;
            return v + t * q.w + Vector3.Cross(u, t);
        }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color red => new Color(1, 0, 0, 1);
        public static Color white => new Color(1, 1, 1, 1);
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
        public Vector2 center => new Vector2(x + width / 2, y + height / 2);
        public bool Contains(Vector2 p) => p.x >= x && p.x < x + width && p.y >= y && p.y < y + height;
    }

    public static class Mathf
    {
        public const float Deg2Rad = (float)(Math.PI / 180), Rad2Deg = (float)(180 / Math.PI);
        public static float Clamp(float value, float min, float max) => Math.Min(Math.Max(value, min), max);
        public static float MoveTowards(float current, float target, float maxDelta) => Math.Abs(target - current) <= maxDelta ? target : current + Math.Sign(target - current) * maxDelta;
        public static float Round(float f) => (float)Math.Round(f);
        public static float Abs(float f) => Math.Abs(f);
    }

    public static class Random
    {
        static System.Random random = new System.Random();
        public static int Range(int min, int max) => random.Next(min, max);
        /// <summary>
        /// The float range here never returns max, which Unity's range includes.
        /// </summary>
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public static class Time
    {
        public static float time, deltaTime, timeScale = 1;
    }

    public static class Debug
    {
        /// <summary>
        /// Messages go to standard error, so they stay out of the status lines on standard output.
        /// </summary>
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    public static class Gizmos
    {
        public static Color color;
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }

    public static class QualitySettings
    {
        static int level = 3;
        public static string[] names = { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
        public static int GetQualityLevel() => level;
        public static void SetQualityLevel(int index) => level = index;
    }

    // Kept in the file that PLAYERPREFS_FILE names, so the next start reads back what was saved.
    public static class PlayerPrefs
    {
        /// <summary>
        /// Each call reads the whole file and SetInt rewrites it, where Unity keeps prefs in memory
        /// and writes them out on save or quit.
        /// </summary>
        static string FileName => Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "PlayerPrefs.txt";

        static Dictionary<string, int> Load()
        {
            return File.Exists(FileName) ? File.ReadAllLines(FileName).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1])) : new Dictionary<string, int>();
        }

        public static int GetInt(string key) => Load().TryGetValue(key, out int value) ? value : 0;

        public static void SetInt(string key, int value)
        {
            Dictionary<string, int> prefs = Load();
            prefs[key] = value;
            File.WriteAllLines(FileName, prefs.Select(p => p.Key + "=" + p.Value));
        }
    }

    /// <summary>
    /// Only two phases exist; Unity also has Began, Moved and Canceled, so a touch here never
    /// reports starting or moving.
    /// </summary>
    public enum TouchPhase { Stationary, Ended }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    public static class Input
    {
        public static Touch[] touches = new Touch[0];
        public static Vector3 acceleration;

        // The game's input settings bind both axes to the held touch.
        public static float GetAxis(string axisName)
        {
            // Any other axis name gives 0 here, where Unity throws for an axis its input settings
            // don't define.
            return (axisName == "MouseVertical" || axisName == "MouseJump") && touches.Any(t => t.phase != TouchPhase.Ended) ? 1 : 0;
        }
    }

    public class Sprite : Object { }

    public class Texture : Object { }

    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Behaviour
    {
        public float pitch = 1;
        public bool isPlaying;
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Animator : Behaviour
    {
        Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) => bools[name] = value;
    }

    // An on-screen button: pixelInset is its rectangle in screen pixels.
    public class GUITexture : Behaviour
    {
        public Texture texture;
        public Rect pixelInset;
        /// <summary>
        /// Only pixelInset is tested; the object's transform position, from which Unity places the
        /// inset, plays no part.
        /// </summary>
        public bool HitTest(Vector2 screenPosition) => pixelInset.Contains(screenPosition);
    }
}

namespace UnityEngine.UI
{
    public class Slider : Behaviour
    {
        /// <summary>
        /// value is a plain field that is never clamped, whereas Unity's Slider clamps it into its
        /// range.
        /// </summary>
        public float maxValue, value;
    }

    public class Text : Behaviour
    {
        public string text;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }
}

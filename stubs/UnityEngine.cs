// Stand-in for the Unity engine's core (UnityEngine), which cannot run here. It keeps GameObjects
// with their transforms and components, sends the lifecycle messages (Awake, OnEnable, Start,
// Update, OnDisable) as a scene does, and runs time, Invoke timers and coroutines.
// Engine.Step (one frame) and Engine.Load (a scene, built by the host's Engine.build) are the host's calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine
{
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<GameObject> doomed = new List<GameObject>();
        internal static List<Later> timers = new List<Later>();
        internal static List<Later> routines = new List<Later>();
        internal static bool loading;

        /// <summary>The host's scene builder, given the scene's index; fields set in it are in place before Awake.</summary>
        public static Action<int> build;

        public static void Load(int scene)
        {
            foreach (GameObject o in Roots()) Kill(o);
            Application.loadedLevel = scene;
            loading = true;
            build(scene);
            loading = false;
            foreach (GameObject o in Roots()) Activate(o);
        }

        /// <summary>One frame of the given seconds, scaled by Time.timeScale.</summary>
        public static void Step(float seconds = 0.1f)
        {
            // No FixedUpdate and no physics step run in a frame here, unlike Unity. A Rigidbody's
            // velocity moves nothing, and triggers fire only through SendMessage.
            List<Later> waiting = routines.ToList();
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            List<Behaviour> live = objects.SelectMany(o => o.components).OfType<Behaviour>().Where(b => b.live).ToList();
            foreach (Behaviour b in live)
                if (b.live && !b.started) { b.started = true; Call(b, "Start"); }
            foreach (Behaviour b in live)
                if (b.live) Call(b, "Update");
            foreach (Later t in timers.ToList())
                if (t.due <= Time.time && timers.Contains(t))
                {
                    if (t.repeat < 0) timers.Remove(t); else t.due += t.repeat;
                    Call(t.owner, t.method);
                }
            foreach (Later r in waiting)
                if (r.due <= Time.time && routines.Contains(r)) Advance(r);
            foreach (GameObject o in doomed.ToList()) Kill(o);
            doomed.Clear();
        }

        static List<GameObject> Roots() => objects.Where(o => o.transform.parent == null).ToList();

        internal static void Call(object o, string method, params object[] args) =>
            o.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(o, BindingFlags.DoNotWrapExceptions, null, args, null);

        /// <summary>
        /// Any yield other than WaitForSeconds resumes on the next frame here. That includes a
        /// nested IEnumerator, which Unity would run to its end before resuming.
        /// </summary>
        internal static void Advance(Later r)
        {
            if (!r.routine.MoveNext()) routines.Remove(r);
            else r.due = Time.time + ((r.routine.Current as WaitForSeconds)?.seconds ?? 0);
        }

        internal static void Activate(GameObject o)
        {
            if (loading || !o.activeInHierarchy) return;
            foreach (Behaviour b in o.components.OfType<Behaviour>().ToList())
            {
                if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
                if (b.enabled && !b.live && o.activeInHierarchy) { b.live = true; Call(b, "OnEnable"); }
            }
            foreach (Transform c in o.transform.children.ToList()) Activate(c.gameObject);
        }

        internal static void Deactivate(GameObject o)
        {
            foreach (Behaviour b in o.components.OfType<Behaviour>().ToList())
                if (b.live) { b.live = false; routines.RemoveAll(r => ReferenceEquals(r.owner, b)); Call(b, "OnDisable"); }
            foreach (Transform c in o.transform.children.ToList()) Deactivate(c.gameObject);
        }

        static void Kill(GameObject o)
        {
            if (o.destroyed) return;
            Deactivate(o);
            o.transform.parent = null;
            Forget(o);
            timers.RemoveAll(t => t.owner.destroyed);
            routines.RemoveAll(r => r.owner.destroyed);
        }

        static void Forget(GameObject o)
        {
            o.destroyed = o.transform.destroyed = true;
            objects.Remove(o);
            foreach (Component c in o.components) c.destroyed = true;
            foreach (Transform c in o.transform.children) Forget(c.gameObject);
        }
    }

    class Later
    {
        public MonoBehaviour owner;
        public string method;
        public IEnumerator routine;
        public float due, repeat;
    }

    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a ? a : null, b ? b : null);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => this == o as Object;
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name;

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(GameObject o) => Engine.doomed.Add(o);

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = Copy(original, null);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Engine.Activate(copy);
            return copy;
        }

        static GameObject Copy(GameObject o, Transform parent)
        {
            GameObject c = new GameObject(o.name) { tag = o.tag, activeSelf = o.activeSelf };
            c.transform.parent = parent;
            c.transform.localPosition = o.transform.localPosition;
            c.transform.localRotation = o.transform.localRotation;
            foreach (Component k in o.components) c.components.Add(k.CopyTo(c));
            foreach (Transform t in o.transform.children) Copy(t.gameObject, c.transform);
            return c;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        internal List<Component> components = new List<Component>();
        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Engine.objects.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { gameObject = this };
            components.Add(c);
            Engine.Activate(this);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public bool CompareTag(string t) => tag == t;

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            activeSelf = value;
            if (value) Engine.Activate(this); else Engine.Deactivate(this);
        }

        /// <summary>Calls the method on every component that has it, as the host does for OnTriggerEnter.</summary>
        public void SendMessage(string method, object value)
        {
            // A method that no component has is skipped silently here. Unity by default logs an
            // error when a message finds no receiver.
            foreach (Component c in components.ToList()) Engine.Call(c, method, value);
        }
    }

    public class Component : Object
    {
        internal bool awoken, live, started;
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public bool CompareTag(string t) => gameObject.CompareTag(t);

        internal Component CopyTo(GameObject g)
        {
            // MemberwiseClone copies each field as it is, so a reference to an object inside the
            // original, or a shared list, still points at the original's. Unity's Instantiate
            // redirects references within the copied hierarchy to the copy.
            Component c = (Component)MemberwiseClone();
            c.gameObject = g;
            c.awoken = c.live = c.started = false;
            return c;
        }
    }

    public class Behaviour : Component
    {
        bool on = true;
        public bool isActiveAndEnabled => on && gameObject.activeInHierarchy;

        public bool enabled
        {
            get => on;
            set
            {
                if (on == value) return;
                on = value;
                if (value) Engine.Activate(gameObject);
                else if (live) { live = false; Engine.Call(this, "OnDisable"); }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string method, float time) => InvokeRepeating(method, time, -1);

        public void InvokeRepeating(string method, float time, float repeatRate) =>
            Engine.timers.Add(new Later { owner = this, method = method, due = Time.time + time, repeat = repeatRate });

        public void CancelInvoke(string method) => Engine.timers.RemoveAll(t => ReferenceEquals(t.owner, this) && t.method == method);

        public void StartCoroutine(IEnumerator routine)
        {
            Later r = new Later { owner = this, routine = routine };
            Engine.routines.Add(r);
            Engine.Advance(r);
        }

        public void StopAllCoroutines() => Engine.routines.RemoveAll(r => ReferenceEquals(r.owner, this));
    }

    public class Transform : Component
    {
        Transform up;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        /// <summary>
        /// Setting parent keeps localPosition and localRotation here, so the world pose changes
        /// with the new parent. Unity's parent setter keeps the world pose instead.
        /// </summary>
        public Transform parent
        {
            get => up;
            set { up?.children.Remove(this); up = value; value?.children.Add(this); }
        }

        public Transform root => up == null ? this : up.root;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public Vector3 position
        {
            get => up == null ? localPosition : up.position + up.rotation * localPosition;
            set => localPosition = up == null ? value : up.rotation.Inverse() * (value - up.position);
        }

        public Quaternion rotation
        {
            get => up == null ? localRotation : up.rotation * localRotation;
            set => localRotation = up == null ? value : up.rotation.Inverse() * value;
        }

        public Vector3 eulerAngles => rotation.eulerAngles;

        public void LookAt(Transform target)
        {
            Vector3 d = target.position - position;
            rotation = Quaternion.Euler(new Vector3(MathF.Atan2(-d.y, MathF.Sqrt(d.x * d.x + d.z * d.z)) * Mathf.Rad2Deg, MathF.Atan2(d.x, d.z) * Mathf.Rad2Deg, 0));
        }

        /// <summary>Turns the transform by angle degrees around the world axis through its centre.</summary>
        public void RotateAround(Vector3 axis, float angle) => rotation = Quaternion.AngleAxis(angle, axis) * rotation;
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            float d = Distance(current, target);
            return d <= maxDistanceDelta ? target : current + (target - current) * (maxDistanceDelta / d);
        }

        public static implicit operator N.Vector3(Vector3 v) => new N.Vector3(v.x, v.y, v.z);
        public static implicit operator Vector3(N.Vector3 v) => new Vector3(v.X, v.Y, v.Z);
        public override string ToString() => $"({x:0.#}, {y:0.#}, {z:0.#})";
    }

    /// <summary>Angles in degrees; Euler turns around z, then x, then y, as Unity does.</summary>
    public struct Quaternion
    {
        N.Quaternion q;
        Quaternion(N.Quaternion q) { this.q = q; }
        public static Quaternion identity => new Quaternion(N.Quaternion.Identity);

        public static Quaternion Euler(Vector3 e) =>
            new Quaternion(N.Quaternion.CreateFromYawPitchRoll(e.y * Mathf.Deg2Rad, e.x * Mathf.Deg2Rad, e.z * Mathf.Deg2Rad));

        public static Quaternion AngleAxis(float angle, Vector3 axis) =>
            new Quaternion(N.Quaternion.CreateFromAxisAngle(N.Vector3.Normalize(axis), angle * Mathf.Deg2Rad));

        public Vector3 eulerAngles => new Vector3(
            Degrees(MathF.Asin(Math.Clamp(2 * (q.W * q.X - q.Y * q.Z), -1, 1))),
            Degrees(MathF.Atan2(2 * (q.W * q.Y + q.X * q.Z), 1 - 2 * (q.X * q.X + q.Y * q.Y))),
            Degrees(MathF.Atan2(2 * (q.W * q.Z + q.X * q.Y), 1 - 2 * (q.X * q.X + q.Z * q.Z))));

        static float Degrees(float radians) => (radians * Mathf.Rad2Deg + 360) % 360;
        internal Quaternion Inverse() => new Quaternion(N.Quaternion.Inverse(q));
        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(a.q * b.q);
        public static Vector3 operator *(Quaternion a, Vector3 v) => N.Vector3.Transform(v, a.q);
    }

    public static class Mathf
    {
        public const float Infinity = float.PositiveInfinity, Deg2Rad = MathF.PI / 180, Rad2Deg = 180 / MathF.PI;
        public static float Floor(float f) => MathF.Floor(f);
    }

    public static class Random
    {
        static System.Random random = new System.Random();
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Time
    {
        public static float time, deltaTime, timeScale = 1;
        /// <summary>
        /// Equal to time here; Unity's fixedTime advances in whole fixed-timestep increments.
        /// </summary>
        public static float fixedTime => time;
    }

    public class WaitForSeconds
    {
        public readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        public static int loadedLevel;
        public static void LoadLevel(int index) => Engine.Load(index);
        /// <summary>
        /// Prints the address rather than opening it as Unity does.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);
    }

    /// <summary>Kept in memory for the run.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values = new Dictionary<string, object>();
        public static int GetInt(string key) => values.TryGetValue(key, out object v) ? (int)v : 0;
        public static void SetInt(string key, int value) => values[key] = value;
        public static float GetFloat(string key) => values.TryGetValue(key, out object v) ? (float)v : 0;
        public static void SetFloat(string key, float value) => values[key] = value;
        public static void DeleteAll() => values.Clear();
    }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    public class Sprite : Object { }
    public class AudioClip : Object { }
    public class Collider : Component { }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
    }

    public class Camera : Behaviour
    {
        public float farClipPlane = 1000;
        public static Camera main => Engine.objects.Where(o => o.activeInHierarchy && o.CompareTag("MainCamera")).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c);
    }

    public class Animator : Behaviour
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetFloat(string name, float value) => parameters[name] = value;
    }

    public class Animation : Behaviour
    {
        public bool isPlaying;
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
        public bool isPlaying;
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        /// <summary>
        /// Only prints the source and clip names, where Unity plays the clip.
        /// </summary>
        public void PlayOneShot(AudioClip clip) => Debug.Log(name + " plays " + clip.name);
    }
}

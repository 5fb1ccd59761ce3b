// Stand-in for the Unity engine (UnityEngine): its objects, components, messages, coroutines and frame
// loop, plain and small, so that the game's scripts run without Unity. Engine is the host's side.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The host's side: the build list, starting afresh, the frames and the keys.
    /// </summary>
    public static class Engine
    {
        class Routine { public Component owner; public IEnumerator e; public float at; public int after; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly HashSet<string> keys = new HashSet<string>();
        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static readonly List<Routine> routines = new List<Routine>();
        static List<MonoBehaviour> waking;
        internal static int frame, active, pending = -1;

        public static void Register(string name, Action build) => scenes.Add((name, build));

        internal static int IndexOf(string name) => scenes.FindIndex(s => s.name == name);

        /// <summary>Destroys every object, sets the time to zero and builds the scene.</summary>
        public static void Start(int index)
        {
            foreach (var o in objects.ToArray()) Object.Destroy(o);
            routines.Clear();
            keys.Clear();
            frame = 0;
            pending = -1;
            Build(index);
        }

        /// <summary>The key counts as pressed in the next frame only.</summary>
        public static void PressKey(string name) => keys.Add(name.ToLowerInvariant());

        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / Time.deltaTime); i++) Frame();
        }

        public static void Frame()
        {
            frame++;
            StartAll();
            // FixedUpdate runs exactly once per frame, before the physics step. Unity runs it on
            // its fixed timestep instead, zero or more times per frame.
            foreach (var b in Live()) if (b.Live) b.Call("FixedUpdate");
            Physics2D.Step();
            foreach (var b in Live()) if (b.Live) b.Call("Update");
            foreach (var r in routines.ToArray())
            {
                if (!r.owner.gameObject.activeInHierarchy) routines.Remove(r);
                else if (frame > r.after && Time.time >= r.at) Step(r);
            }
            if (pending >= 0)
            {
                foreach (var o in objects.ToArray()) if (!o.kept && o.transform.parent is null) Object.Destroy(o);
                int next = pending;
                pending = -1;
                Build(next);
            }
            keys.Clear();
        }

        static void StartAll()
        {
            foreach (var b in Live()) if (!b.started && b.Live) { b.started = true; b.Call("Start"); }
        }

        static List<MonoBehaviour> Live() =>
            objects.SelectMany(o => o.components).OfType<MonoBehaviour>().Where(b => b.Live).ToList();

        /// <summary>
        /// Awake and OnEnable wait until the scene's builder has set every field; Start comes before
        /// the player can act.
        /// </summary>
        static void Build(int index)
        {
            active = index;
            Physics2D.Reset();
            waking = new List<MonoBehaviour>();
            scenes[index].build();
            var list = waking;
            waking = null;
            foreach (var b in list) Wake(b);
            StartAll();
        }

        internal static void Wake(MonoBehaviour b)
        {
            if (waking != null)
            {
                if (!waking.Contains(b)) waking.Add(b);
                return;
            }
            if (!b.gameObject.activeInHierarchy) return;
            if (!b.awoken) { b.awoken = true; b.Call("Awake"); }
            if (b.enabled && b.gameObject.activeInHierarchy) b.Call("OnEnable");
        }

        /// <summary>Runs to the first yield at once; stops when the owner's object goes.</summary>
        internal static void Run(Component owner, IEnumerator e)
        {
            var r = new Routine { owner = owner, e = e };
            routines.Add(r);
            Step(r);
        }

        static void Step(Routine r)
        {
            if (!r.e.MoveNext()) { routines.Remove(r); return; }
            r.at = r.e.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
            r.after = r.e.Current is WaitForEndOfFrame ? frame - 1 : frame;
        }

        internal static IEnumerator Later(float seconds, Action action)
        {
            yield return new WaitForSeconds(seconds);
            action();
        }
    }

    public class Object
    {
        public string name;
        internal bool destroyed;

        public static void Destroy(GameObject o)
        {
            // Destruction here is immediate and no OnDestroy message is sent. Unity defers
            // destruction to the end of the current frame and calls OnDestroy.
            if (o.destroyed) return;
            if (o.activeInHierarchy) o.Toggle(false);
            o.transform.parent?.children.Remove(o.transform);
            Gone(o);
        }

        static void Gone(GameObject o)
        {
            o.destroyed = true;
            Engine.objects.Remove(o);
            foreach (var c in o.components) c.destroyed = true;
            foreach (var t in o.transform.children) Gone(t.gameObject);
        }

        public static void DontDestroyOnLoad(GameObject o) => o.kept = true;

        /// <summary>A root copy with copies of the components' fields and the same active state.</summary>
        public static GameObject Instantiate(GameObject original)
        {
            var copy = new GameObject(original.name + "(Clone)") { tag = original.tag, activeSelf = original.activeSelf };
            copy.transform.position = original.transform.position;
            copy.transform.localRotation = original.transform.localRotation;
            copy.transform.localScale = original.transform.localScale;
            // Children are not copied, and a field that refers to something in the original still
            // points at the original. Unity clones the whole hierarchy and redirects such
            // references to the clone.
            foreach (var c in original.components.Where(c => c is not Transform))
            {
                var k = (Component)c.MemberwiseClone();
                if (k is MonoBehaviour b) b.awoken = b.started = false;
                copy.Attach(k);
            }
            return copy;
        }

        /// <summary>The first component of that type on an active object.</summary>
        public static T FindObjectOfType<T>() where T : Object =>
            Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().FirstOrDefault();

        // As in Unity, a destroyed object equals null.
        public static bool operator ==(Object a, Object b) =>
            ReferenceEquals(a, b) || (a is null || a.destroyed) && (b is null || b.destroyed);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => base.Equals(o);
        public override int GetHashCode() => base.GetHashCode();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;
        public string tag = "Untagged";
        public bool activeSelf { get; internal set; } = true;
        public Transform transform { get; private set; }

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            Engine.objects.Add(this);
            Attach(transform = new Transform());
        }

        public bool activeInHierarchy =>
            !destroyed && activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>A RectTransform takes the place of the Transform; add it before parenting.</summary>
        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T();
            if (c is Transform t)
            {
                components.Remove(transform);
                transform = t;
            }
            Attach(c);
            return c;
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour b) Engine.Wake(b);
        }

        public T GetComponent<T>()
        {
            foreach (var c in components) if (c is T t) return t;
            return default;
        }

        /// <summary>This object first, then its parents.</summary>
        public T GetComponentInParent<T>()
        {
            for (var p = transform; p is not null; p = p.parent)
                if (p.gameObject.GetComponent<T>() is T t) return t;
            return default;
        }

        public T[] GetComponentsInChildren<T>() =>
            components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();

        public bool CompareTag(string t) => tag == t;

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            bool parentActive = transform.parent is null || transform.parent.gameObject.activeInHierarchy;
            activeSelf = value;
            if (parentActive && !destroyed) Toggle(value);
        }

        internal void Toggle(bool on)
        {
            foreach (var b in components.OfType<MonoBehaviour>().ToList())
            {
                if (on) Engine.Wake(b);
                else if (b.awoken && b.enabled) b.Call("OnDisable");
            }
            foreach (var c in transform.children.ToList()) if (c.gameObject.activeSelf) c.gameObject.Toggle(on);
        }

        /// <summary>Calls the method by name on each live behaviour of this object.</summary>
        public void SendMessage(string method, object arg = null)
        {
            // A method that no behaviour has is skipped silently. Unity's SendMessage with its
            // default options logs an error when nothing receives the message.
            foreach (var b in components.OfType<MonoBehaviour>().ToList()) if (b.Live) b.Call(method, arg);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public bool CompareTag(string t) => gameObject.CompareTag(t);
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal bool awoken, started;

        internal bool Live => awoken && enabled && gameObject.activeInHierarchy;

        /// <summary>Calls a message by name, private ones too; does nothing when there is none.</summary>
        internal object Call(string name, object arg = null)
        {
            if (!methods.TryGetValue((GetType(), name), out var m)) methods[(GetType(), name)] = m = GetType().GetMethod(name, Any);
            return m?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { arg }, null);
        }

        /// <summary>
        /// Nothing is returned here, while Unity's StartCoroutine returns a Coroutine that can be
        /// stopped.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) => Engine.Run(this, routine);

        public void StartCoroutine(string method) => StartCoroutine((IEnumerator)Call(method));

        public void Invoke(string method, float time) => StartCoroutine(Repeat(method, time, -1));

        public void InvokeRepeating(string method, float time, float rate) => StartCoroutine(Repeat(method, time, rate));

        IEnumerator Repeat(string method, float time, float rate)
        {
            yield return new WaitForSeconds(time);
            for (;;)
            {
                Call(method);
                if (rate < 0) yield break;
                yield return new WaitForSeconds(rate);
            }
        }

        public static void print(object message) => Debug.Log(message);
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition, localScale = new Vector3(1, 1, 1);
        public Quaternion localRotation;
        public Transform parent { get; private set; }

        /// <summary>The parent's position plus the local one; parents neither rotate nor scale.</summary>
        public Vector3 position
        {
            get => parent is null ? localPosition : parent.position + localPosition;
            set => localPosition = parent is null ? value : value - parent.position;
        }

        public Quaternion rotation { get => localRotation; set => localRotation = value; }

        /// <summary>
        /// Only the z part of the axis is used, whereas Unity rotates about all three axes.
        /// </summary>
        public void Rotate(Vector3 axis, float angle) =>
            localRotation = Quaternion.Euler(new Vector3(0, 0, localRotation.eulerAngles.z + axis.z * angle));

        public void Translate(Vector3 translation) => localPosition += translation;

        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            var world = position;
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
            if (worldPositionStays) position = world;
        }
    }

    public class RectTransform : Transform { }
}

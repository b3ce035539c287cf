// Stand-in for the game engine (UnityEngine), which is not on this machine and is not rebuilt.
// Only the members that the scripts call, plus the settings a stage is laid out with. It does the
// engine's work for real: a scene of objects, prefabs, messages, timers, coroutines and the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool dead;
        static int ids;
        internal readonly int id = ++ids;

        internal static bool Alive(Object o) => (object)o != null && !o.dead;
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || !Alive(a) && !Alive(b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => Alive(o);
        public override bool Equals(object o) => o is Object x ? this == x : o == null && !Alive(this);
        public override int GetHashCode() => id;
        public override string ToString() => name;

        public static Object Instantiate(Object original) => Clone(original, null);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) =>
            Clone(original, t => { t.position = position; t.rotation = rotation; });

        // Copies the whole hierarchy into the scene; references that lead inside it point at the copy.
        static Object Clone(Object original, Action<Transform> place)
        {
            var src = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var copy = Copy(src, map);
            copy.name = src.name + "(Clone)";
            copy.transform.localPosition = src.transform.position;
            copy.transform.localRotation = src.transform.rotation;
            place?.Invoke(copy.transform);
            // Only public fields not marked NonSerialized are copied. A private field marked
            // SerializeField, which Unity's Instantiate copies, keeps its default here. Lists, and
            // arrays of non-Object values, are shared by the original and the copy rather than
            // duplicated as in Unity.
            foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)))
                foreach (var f in pair.Key.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                    if (!f.IsDefined(typeof(NonSerializedAttribute), false)) f.SetValue(pair.Value, Remap(f.GetValue(pair.Key), map));
            foreach (var c in map.Values.OfType<Component>().Where(c => c.gameObject.activeInHierarchy)) Engine.Awake(c);
            return map[original];
        }

        static GameObject Copy(GameObject g, Dictionary<Object, Object> map)
        {
            var c = new GameObject(g.name) { tag = g.tag, self = g.self };
            map[g] = c;
            map[g.transform] = c.transform;
            c.transform.localPosition = g.transform.localPosition;
            c.transform.localRotation = g.transform.localRotation;
            c.transform.localScale = g.transform.localScale;
            foreach (var k in g.components.Where(k => !(k is Transform)))
                map[k] = c.Attach((Component)Activator.CreateInstance(k.GetType(), true));
            foreach (var kid in g.transform.kids.ToList())
                Copy(kid.gameObject, map).transform.Adopt(c.transform);
            return c;
        }

        static object Remap(object v, Dictionary<Object, Object> map)
        {
            if (v is Object o && map.TryGetValue(o, out var m)) return m;
            if (v is Array a && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
            {
                var b = (Array)a.Clone();
                for (int i = 0; i < b.Length; i++) b.SetValue(Remap(b.GetValue(i), map), i);
                return b;
            }
            return v;
        }

        public static T[] FindObjectsOfType<T>() => Engine.Live.SelectMany(g => g.components).OfType<T>().ToArray();

        public static void Destroy(Object obj) => Destroy(obj, 0);
        public static void Destroy(Object obj, float t)
        {
            if (obj) Engine.doomed.Add((obj, Engine.now + t));
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        internal bool self = true, prefab;
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = Attach(new Transform());
            Engine.objects.Add(this);
        }

        internal T Attach<T>(T c) where T : Component
        {
            c.go = this;
            components.Add(c);
            return c;
        }

        public T AddComponent<T>() where T : Component, new() => Attach(new T());
        public GameObject gameObject => this;
        public bool activeSelf => self;
        public bool activeInHierarchy => self && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public bool active => activeInHierarchy;
        /// <summary>
        /// Unlike Unity, SetActive here only sets the flag. It calls no OnEnable or OnDisable, and
        /// coroutines on a hidden object keep running, where Unity stops them.
        /// </summary>
        public void SetActive(bool value) => self = value;
        internal bool InScene => !dead && !transform.root.gameObject.prefab;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
        public Component GetComponent(string type) => components.FirstOrDefault(c => c.GetType().Name == type);

        public void SendMessage(string method) => Send(method, new object[0], true);
        public void SendMessage(string method, object value) => Send(method, new[] { value }, true);

        // Calls the method on every script of the object, private ones too.
        internal void Send(string method, object[] args, bool required)
        {
            bool found = false;
            foreach (var b in components.OfType<MonoBehaviour>().ToList())
                found |= Engine.Call(b, method, args);
            if (!found && required) Debug.LogError("SendMessage " + method + " has no receiver on " + name + "!");
        }

        public static GameObject Find(string name) => Engine.Live.FirstOrDefault(g => g.name == name);
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Live.Where(g => g.tag == tag).ToArray();
    }

    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken, started;
        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public string tag => go.tag;
        public T GetComponent<T>() => go.GetComponent<T>();
        public Component GetComponent(Type type) => go.GetComponent(type);
        public Component GetComponent(string type) => go.GetComponent(type);
        public void SendMessage(string method) => go.SendMessage(method);
        public void SendMessage(string method, object value) => go.SendMessage(method, value);
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field in this stub, so switching a script off or on calls no OnDisable or
        /// OnEnable, unlike Unity's enabled property.
        /// </summary>
        public bool enabled = true;
        public bool isActiveAndEnabled => enabled && go.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string method, float time) => Engine.timers.Add(new Engine.Timer { b = this, m = method, due = Engine.now + time, every = -1 });
        public void InvokeRepeating(string method, float time, float repeatRate) =>
            Engine.timers.Add(new Engine.Timer { b = this, m = method, due = Engine.now + time, every = repeatRate });
        public void CancelInvoke() => Engine.timers.RemoveAll(t => t.b == this && t.e == null);
        public void CancelInvoke(string method) => Engine.timers.RemoveAll(t => t.b == this && t.m == method);
        public void StartCoroutine(IEnumerator routine) => Engine.Resume(this, routine);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;
        Transform up;
        internal readonly List<Transform> kids = new List<Transform>();

        internal void Adopt(Transform p)
        {
            up?.kids.Remove(this);
            up = p;
            p?.kids.Add(this);
        }

        // Setting the parent keeps the world position and rotation, as the engine does.
        public Transform parent
        {
            get => up;
            set { var p = position; var r = rotation; Adopt(value); position = p; rotation = r; }
        }
        public Transform root => up == null ? this : up.root;
        public Vector3 lossyScale => up == null ? localScale : Vector3.Scale(up.lossyScale, localScale);
        public Vector3 position
        {
            get => up == null ? localPosition : up.position + up.rotation * Vector3.Scale(up.lossyScale, localPosition);
            set
            {
                if (up == null) { localPosition = value; return; }
                var s = up.lossyScale;
                var v = Quaternion.Inverse(up.rotation) * (value - up.position);
                localPosition = new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);
            }
        }
        public Quaternion rotation
        {
            get => up == null ? localRotation : up.rotation * localRotation;
            set => localRotation = up == null ? value : Quaternion.Inverse(up.rotation) * value;
        }
        public Vector3 forward => rotation * Vector3.forward;
        public void Translate(Vector3 translation) => position += rotation * translation;
        public void Rotate(float x, float y, float z) => localRotation = localRotation * Quaternion.Euler(x, y, z);
        public void LookAt(Vector3 target) => rotation = Quaternion.LookRotation(target - position);
    }

    /// <summary>The engine's part that a host drives: the scene, the frame loop and the input.</summary>
    public static class Engine
    {
        public const float Step = 0.02f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Timer> timers = new List<Timer>();
        internal static readonly List<(Object obj, double due)> doomed = new List<(Object, double)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static long frame;
        internal static double now => frame * (double)Step;

        /// <summary>The level that Application.LoadLevel asked for, if any.</summary>
        public static string Level;
        /// <summary>Exceptions thrown by scripts; each is logged and the frame goes on.</summary>
        public static int Errors;

        internal class Timer { public MonoBehaviour b; public string m; public IEnumerator e; public double due; public float every; }

        public static IEnumerable<GameObject> Live => objects.Where(g => g.InScene && g.activeInHierarchy).ToList();

        /// <summary>An object kept out of the scene, to be copied by Instantiate.</summary>
        public static GameObject Prefab(string name) => new GameObject(name) { prefab = true };

        public static void Reset()
        {
            objects.Clear(); timers.Clear(); doomed.Clear(); Physics.touching.Clear();
            frame = 0; Level = null; Errors = 0;
            Input.Clear(); PlayerPrefs.Reload();
        }

        public static void Press(float x, float y) { Input.mousePosition = new Vector3(x, y, 0); Input.down = true; Frame(); }
        public static void Release(float x, float y) { Input.mousePosition = new Vector3(x, y, 0); Input.up = true; Frame(); }
        public static void Key(string key) { Input.key = key; Frame(); }
        public static void Run(float seconds) { for (int i = (int)Math.Round(seconds / Step); i > 0 && Level == null; i--) Frame(); }

        /// <summary>
        /// Unlike Unity's player loop, each frame here runs FixedUpdate exactly once and never
        /// calls LateUpdate. Timers and coroutines fall due only on whole 0.02 s steps.
        /// </summary>
        public static void Frame()
        {
            frame++;
            foreach (var c in Components()) Awake(c);
            foreach (var c in Components())
                if (!c.started && (!(c is Behaviour b) || b.enabled)) { c.started = true; Call(c, "Start", null); }
            Each("FixedUpdate");
            Physics.Simulate();
            Each("Update");
            foreach (var t in timers.Where(t => t.due <= now + 1e-6).OrderBy(t => t.due).ToList())
            {
                if (!timers.Contains(t)) continue;
                if (!t.b || t.e != null || t.every < 0) timers.Remove(t);
                if (!t.b) continue;
                if (t.e != null) Resume(t.b, t.e);
                else { if (t.every >= 0) t.due += t.every; Call(t.b, t.m, null); }
            }
            Input.Clear();
            var ready = doomed.FindAll(d => d.due <= now + 1e-6);
            doomed.RemoveAll(d => d.due <= now + 1e-6);
            foreach (var d in ready) Kill(d.obj);
        }

        static IEnumerable<Component> Components() => Live.SelectMany(g => g.components).ToList();

        static void Each(string method)
        {
            foreach (var c in Components())
                if (c.started && c.go.activeInHierarchy && !c.dead && (!(c is Behaviour b) || b.enabled)) Call(c, method, null);
        }

        internal static void Awake(Component c)
        {
            if (c.awoken) return;
            c.awoken = true;
            Call(c, "Awake", null);
        }

        internal static void Resume(MonoBehaviour b, IEnumerator e)
        {
            try { if (!e.MoveNext()) return; }
            catch (Exception x) { Fail(x, b); return; }
            timers.Add(new Timer { b = b, e = e, due = now + ((e.Current as WaitForSeconds)?.seconds ?? Step / 2) });
        }

        // Calls a method by name, private ones too; false when the object has none.
        internal static bool Call(Component c, string name, object[] args)
        {
            var t = c.GetType();
            if (!methods.TryGetValue((t, name), out var m))
            {
                for (var x = t; m == null && x != null; x = x.BaseType)
                    m = x.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(mi => mi.Name == name && mi.GetParameters().Length <= 1);
                methods[(t, name)] = m;
            }
            if (m == null) return false;
            var ps = m.GetParameters();
            object[] a = null;
            if (ps.Length == 1)
            {
                var v = args != null && args.Length > 0 ? args[0] : null;
                if (v is IConvertible && ps[0].ParameterType.IsPrimitive) v = Convert.ChangeType(v, ps[0].ParameterType);
                a = new[] { v };
            }
            try { m.Invoke(c, a); }
            catch (TargetInvocationException x) { Fail(x.InnerException, c); }
            return true;
        }

        static void Fail(Exception x, Component c)
        {
            Errors++;
            Debug.LogError(x.GetType().Name + ": " + x.Message + " (" + c.GetType().Name + " on " + c.gameObject?.name + ")\n" + x.StackTrace);
        }

        /// <summary>
        /// Destroying here calls no OnDisable or OnDestroy on the removed scripts, which Unity
        /// would call.
        /// </summary>
        static void Kill(Object o)
        {
            if (o.dead) return;
            if (o is Component c)
            {
                c.go.components.Remove(c);
                c.dead = true;
                return;
            }
            var g = (GameObject)o;
            foreach (var k in g.transform.kids.ToList()) Kill(k.gameObject);
            g.transform.Adopt(null);
            objects.Remove(g);
            foreach (var k in g.components) k.dead = true;
            g.dead = true;
        }
    }
}

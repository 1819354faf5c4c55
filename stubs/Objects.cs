// Stand-in for Unity 4's UnityEngine (not the real engine): Object, GameObject, components, Transform, coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int lastId;
        internal int id = ++lastId;
        internal bool destroyed;
        string objectName = "";

        public virtual string name { get => objectName; set => objectName = value; }

        static bool Alive(Object o) => o is not null && !o.destroyed;

        // A destroyed Object equals null, as in Unity.
        public static bool operator ==(Object a, Object b) => !Alive(a) && !Alive(b) || ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => Alive(o);

        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => id;
        public override string ToString() => name;

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var source = original as GameObject ?? (original as Component)?.gameObject;
            if (source is null)
            {
                var copy = (Object)original.MemberwiseClone();
                copy.id = ++lastId;
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            var root = Clone(source, null, map);
            root.name = source.name + "(Clone)";
            root.transform.position = position;
            root.transform.rotation = rotation;
            foreach (var pair in map)
                if (pair.Key is Component c && c is not Transform) CopyFields(c, (Component)pair.Value, map);
            return map[original];
        }

        static GameObject Clone(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            // The copy gets no Awake or OnEnable call at once, which Unity sends for active
            // objects. Host.step sends OnEnable and Start on its next frame.
            var g = new GameObject(source.name) { tag = source.tag, layer = source.layer, self = source.self };
            Transform from = source.transform, to = g.transform;
            map[source] = g;
            map[from] = to;
            to.localScale = from.localScale;
            to.rotation = from.rotation;
            to.up = parent;
            parent?.children.Add(to);
            to.localPosition = from.localPosition;
            foreach (var c in source.components)
                if (c is not Transform) map[c] = g.Add(c.GetType());
            foreach (var child in from.children) Clone(child.gameObject, to, map);
            return g;
        }

        // Game scripts: public fields not [NonSerialized]; the stand-in's components: all their fields.
        // Collections other than arrays start fresh; references into the copied hierarchy follow it.
        static void CopyFields(Component source, Component copy, Dictionary<Object, Object> map)
        {
            const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (var t = source.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(all))
                {
                    var value = f.GetValue(source);
                    if (f.IsDefined(typeof(NonSerializedAttribute)) || !f.IsPublic && t.Assembly != typeof(Object).Assembly) continue;
                    // Unity copies serializable List fields into the clone. Here they keep the new
                    // component's initial values.
                    if (value is ICollection && value is not Array) continue;
                    f.SetValue(copy, Remap(value, map));
                }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out var m) ? m : o;
            if (value is not Array a) return value;
            a = (Array)a.Clone();
            for (int i = 0; i < a.Length; i++) a.SetValue(Remap(a.GetValue(i), map), i);
            return a;
        }

        public static void Destroy(Object obj)
        {
            if (obj is null) return;
            // Outside Host.step the object goes at once, while Unity always waits until the end of
            // the frame.
            if (Host.inFrame) Host.doomed.Add(obj);
            else DestroyImmediate(obj);
        }

        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets = false)
        {
            // Destroying a Transform is silently ignored here, where Unity refuses it with an
            // error.
            if (obj is null || obj.destroyed || obj is Transform) return;
            obj.destroyed = true;
            if (obj is GameObject g)
            {
                foreach (var child in g.transform.children.ToArray()) DestroyImmediate(child.gameObject);
                g.transform.up?.children.Remove(g.transform);
                foreach (var k in g.components) k.destroyed = true;
                g.inScene = false;
                Host.all.Remove(g);
            }
            else if (obj is Component c) c.gameObject.components.Remove(c);
        }

        public static void DontDestroyOnLoad(Object obj)
        {
            var t = (obj as GameObject ?? (obj as Component)?.gameObject)?.transform;
            while (t?.up is not null) t = t.up;
            if (t is not null) t.gameObject.kept = true;
        }
    }

    public sealed class GameObject : Object
    {
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
        internal readonly List<Component> components = new List<Component>();
        internal bool self = true, inScene = true, kept;
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }

        internal GameObject(string name)
        {
            this.name = name;
            transform = (Transform)Add(typeof(Transform));
            Host.all.Add(this);
        }

        public Transform transform { get; }
        public GameObject gameObject => this;
        public Renderer renderer => Get<Renderer>();
        public ParticleSystem particleSystem => Get<ParticleSystem>();
        public bool activeInHierarchy => self && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Unity calls OnEnable or OnDisable at once. Here the change is only seen when Host.step
        /// next checks which scripts are live, and OnDisable is never sent.
        /// </summary>
        public void SetActive(bool value) => self = value;

        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);

        // Matches the class name or a base class name ("Renderer" finds a SpriteRenderer).
        public Component GetComponent(string type) => components.FirstOrDefault(c =>
        {
            for (var t = c.GetType(); t != null; t = t.BaseType)
                if (t.Name == type) return true;
            return false;
        });

        public Component AddComponent(string className)
        {
            if (!types.TryGetValue(className, out var type))
            {
                bool fits(Type t) => t.Name == className && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract;
                type = AppDomain.CurrentDomain.GetAssemblies().SelectMany(TypesOf).FirstOrDefault(fits);
                if (type == null)
                    try { type = TypesOf(Assembly.Load("Assembly-CSharp")).FirstOrDefault(fits); }
                    catch (Exception) { }
                if (type == null)
                {
                    Debug.LogError($"Can't add component '{className}' because such a component type doesn't exist.");
                    return null;
                }
                types[className] = type;
            }
            return Add(type);
        }

        static IEnumerable<Type> TypesOf(Assembly a)
        {
            try { return a.GetTypes(); }
            catch (Exception) { return Type.EmptyTypes; }
        }

        internal Component Add(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            return c;
        }

        internal T Get<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        public static GameObject Find(string name) => Host.all.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
    }

    public class Component : Object
    {
        internal GameObject go;

        public override string name { get => go.name; set => go.name = value; }
        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public Renderer renderer => go.renderer;
        public Camera camera => go.Get<Camera>();

        public Component GetComponent(string type) => go.GetComponent(type);
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// This is a plain field, so setting it sends no message, unlike Unity's enabled property.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool started, live;

        public Coroutine StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine);
        public Coroutine StartCoroutine_Auto(IEnumerator routine) => StartCoroutine(routine);
    }

    // World position = parent's position + localPosition; parents' rotation and scale do not move children.
    public class Transform : Component, IEnumerable
    {
        internal Transform up;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);
        public Quaternion rotation { get; set; }

        public Vector3 position
        {
            get => up is null ? localPosition : up.position + localPosition;
            set => localPosition = up is null ? value : value - up.position;
        }

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set
            {
                var q = rotation;
                q.eulerAngles = value;
                rotation = q;
            }
        }

        public Transform parent
        {
            get => up;
            set
            {
                for (var t = value; t is not null; t = t.up)
                    if (ReferenceEquals(t, this)) return;
                var world = position;
                up?.children.Remove(this);
                up = value;
                up?.children.Add(this);
                position = world;
            }
        }

        public int childCount => children.Count;

        internal Vector3 lossyScale
        {
            get
            {
                Vector3 s = localScale, p = up is null ? new Vector3(1, 1, 1) : up.lossyScale;
                return new Vector3(s.x * p.x, s.y * p.y, s.z * p.z);
            }
        }

        public Transform FindChild(string name) => children.FirstOrDefault(c => c.name == name);
        /// <summary>
        /// Moves along world axes, while Unity's Translate defaults to the object's local axes.
        /// </summary>
        public void Translate(float x, float y, float z) => position += new Vector3(x, y, z);
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
    }

    public sealed class Coroutine
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal Coroutine waitFor;
        internal int frame;
        internal double at;
        internal bool done;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }
}

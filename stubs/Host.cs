// Stand-in for Unity 4's UnityEngine (not the real engine), stand-in only and not Unity API: Host, the host's
// part of the engine — scenes, prefabs, frames, input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public struct GizmoLine
    {
        public Vector3 from, to;
        public Color color;
    }

    public static class Host
    {
        public static bool editMode;
        public static List<Touch> touches = new List<Touch>();
        public static HashSet<KeyCode> keys = new HashSet<KeyCode>();
        public static List<string> openedUrls = new List<string>();
        public static bool quit;
        public static Action<string> log = Console.WriteLine;
        public static List<GizmoLine> gizmoLines = new List<GizmoLine>();

        internal static readonly List<GameObject> all = new List<GameObject>();
        internal static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        internal static readonly List<Object> doomed = new List<Object>();
        internal static bool inFrame;
        internal static int frame;
        static int? pendingLoad;
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public static IEnumerable<GameObject> objects => all.ToArray();

        public static IEnumerable<Component> componentsOf(GameObject g) => g.components.ToArray();

        public static IReadOnlyDictionary<string, object> parameters(Animator animator) => animator.values;

        public static void AddScene(string name, Action build) => scenes.Add((name, build));

        public static void AddResource(string path, Object asset)
        {
            resources[path] = asset;
            if (asset is GameObject g) MakeAsset(g);
        }

        static void MakeAsset(GameObject g)
        {
            g.inScene = false;
            all.Remove(g);
            foreach (var child in g.transform.children) MakeAsset(child.gameObject);
        }

        public static void drawGizmos()
        {
            gizmoLines.Clear();
            foreach (var b in Behaviours())
                if (b.gameObject.activeInHierarchy) Send(b, "OnDrawGizmos");
        }

        public static void step(int frames = 1)
        {
            for (int i = 0; i < frames; i++)
            {
                inFrame = true;
                frame++;
                Input.touches = touches.ToList();
                Input.lastKeys = Input.keys;
                Input.keys = new HashSet<KeyCode>(keys);
                var live = new List<MonoBehaviour>();
                // A script that stops being live only has its flag cleared. No OnDisable is sent,
                // where Unity would send one.
                foreach (var b in Behaviours())
                    if (Live(b)) live.Add(b);
                    else b.live = false;
                // No Awake message is sent, though Unity calls Awake before OnEnable.
                foreach (var b in live)
                    if (!b.live && Live(b))
                    {
                        b.live = true;
                        Send(b, "OnEnable");
                    }
                foreach (var b in live)
                    if (!b.started && Live(b))
                    {
                        b.started = true;
                        Send(b, "Start");
                    }
                foreach (var b in live)
                    if (Live(b)) Send(b, "Update");
                Resume();
                // Only the enter event is raised, with no stay or exit event. Pairs need neither
                // isTrigger nor a Rigidbody2D, both of which Unity requires.
                if (!editMode) Triggers();
                // Unlike Unity, OnGUI is called once per frame here, not once per GUI event.
                foreach (var b in Behaviours())
                    if (Live(b)) Send(b, "OnGUI");
                foreach (var o in doomed.ToArray()) Object.DestroyImmediate(o);
                doomed.Clear();
                Time.frameCount++;
                inFrame = false;
                FinishLoad();
            }
        }

        static List<MonoBehaviour> Behaviours() => all.SelectMany(g => g.components).OfType<MonoBehaviour>().OrderBy(b => b.id).ToList();

        // In edit mode only [ExecuteInEditMode] scripts run, as in the editor.
        static bool Live(MonoBehaviour b) => !b.destroyed && b.enabled && b.gameObject.activeInHierarchy
            && (!editMode || b.GetType().IsDefined(typeof(ExecuteInEditMode), true));

        internal static List<BoxCollider2D> Colliders() => all.Where(g => g.activeInHierarchy)
            .SelectMany(g => g.components).OfType<BoxCollider2D>().Where(c => c.enabled).OrderBy(c => c.id).ToList();

        // Messages are found by name on the script's class or its bases; exceptions are logged, as Unity does.
        static MethodInfo Find(Type type, string message)
        {
            if (!methods.TryGetValue((type, message), out var m))
            {
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                for (var t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethods(flags).FirstOrDefault(f => f.Name == message && f.GetParameters().Length <= 1);
                methods[(type, message)] = m;
            }
            return m;
        }

        static void Send(MonoBehaviour b, string message, object arg = null)
        {
            var m = Find(b.GetType(), message);
            if (m == null) return;
            try
            {
                var args = m.GetParameters().Length == 0 ? null : new[] { arg };
                if (m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null) is IEnumerator routine) b.StartCoroutine(routine);
            }
            catch (Exception e)
            {
                log("Error: " + e);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { routine = routine, owner = owner };
            Advance(c);
            if (!c.done) coroutines.Add(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            try
            {
                c.done = !c.routine.MoveNext();
            }
            catch (Exception e)
            {
                log("Error: " + e);
                c.done = true;
            }
            if (c.done) return;
            var y = c.routine.Current;
            c.frame = frame;
            c.waitFor = y as Coroutine;
            // Wait times are measured as frameCount / 60, a fixed 60 frames a second, where Unity
            // uses game time. For example, WaitForSeconds(0.5f) yielded at frame 120 sets at =
            // 2.5, so the coroutine resumes when frameCount reaches 150.
            c.at = Time.frameCount / 60.0 + (y is WaitForSeconds w ? w.seconds : 0);
        }

        // A coroutine waits at least to the next frame; one of a destroyed or inactive script is dropped.
        static void Resume()
        {
            foreach (var c in coroutines.ToArray())
            {
                var g = c.owner.gameObject;
                if (c.owner.destroyed || !g.inScene || !g.activeInHierarchy) c.done = true;
                else if (frame > c.frame && Time.frameCount / 60.0 + 1e-5 >= c.at && (c.waitFor == null || c.waitFor.done)) Advance(c);
            }
            coroutines.RemoveAll(c => c.done);
        }

        // Boxes of objects with an OnTriggerEnter2D script that begin to overlap another box this frame.
        static void Triggers()
        {
            var boxes = Colliders();
            var now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            var entered = new List<(BoxCollider2D, BoxCollider2D)>();
            foreach (var a in boxes.Where(a => a.gameObject.components.OfType<MonoBehaviour>().Any(b => Find(b.GetType(), "OnTriggerEnter2D") != null)))
                foreach (var b in boxes)
                {
                    if (a.gameObject == b.gameObject || !Overlap(a, b)) continue;
                    var pair = a.id < b.id ? (a, b) : (b, a);
                    if (now.Add(pair) && !touching.Contains(pair)) entered.Add(pair);
                }
            touching = now;
            foreach (var (a, b) in entered)
            {
                Tell(a, b);
                Tell(b, a);
            }
        }

        static void Tell(BoxCollider2D self, BoxCollider2D other)
        {
            foreach (var b in self.gameObject.components.OfType<MonoBehaviour>().ToList())
                if (!b.destroyed) Send(b, "OnTriggerEnter2D", other);
        }

        static bool Overlap(BoxCollider2D a, BoxCollider2D b)
        {
            Vector3 pa = a.transform.position, pb = b.transform.position;
            Vector2 ha = a.half, hb = b.half;
            // Boxes are axis-aligned here, so rotation is ignored, unlike Unity's rotated box
            // colliders. Edges that only touch do not count as overlapping.
            return Math.Abs(pa.x - pb.x) < ha.x + hb.x && Math.Abs(pa.y - pb.y) < ha.y + hb.y;
        }

        internal static void Load(int index, string label)
        {
            if (index < 0 || index >= scenes.Count)
            {
                Debug.LogError($"Scene '{label}' couldn't be loaded");
                return;
            }
            pendingLoad = index;
            if (!inFrame) FinishLoad();
        }

        static void FinishLoad()
        {
            if (pendingLoad is not int index) return;
            pendingLoad = null;
            foreach (var g in all.ToArray())
                if (g.transform.parent is null && !g.kept) Object.DestroyImmediate(g);
            Application.loadedLevel = index;
            Application.loadedLevelName = scenes[index].name;
            scenes[index].build();
        }
    }
}

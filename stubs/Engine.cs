// Stand-in for Unity 4's UnityEngine (not the real engine): engine services and plain components.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// Every frame lasts exactly 1/60 s in this stub, unlike Unity, which measures the real
        /// time since the last frame.
        /// </summary>
        public static float deltaTime => 1 / 60f;
        internal static int frameCount;
    }

    public static class Physics2D
    {
        // Nearest box the ray meets; a box holding the origin is hit at the origin. Ties: lowest z, then oldest.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var d = direction.normalized;
            RaycastHit2D best = default;
            float bestT = 0, bestZ = 0;
            foreach (var c in Host.Colliders())
            {
                if ((layerMask & 1 << c.gameObject.layer) == 0) continue;
                Vector3 p = c.transform.position;
                Vector2 h = c.half;
                float t0 = 0, t1 = distance;
                if (!Slab(origin.x, d.x, p.x - h.x, p.x + h.x, ref t0, ref t1)) continue;
                if (!Slab(origin.y, d.y, p.y - h.y, p.y + h.y, ref t0, ref t1)) continue;
                if (best.collider is not null && (t0 > bestT || t0 == bestT && p.z >= bestZ)) continue;
                best = new RaycastHit2D(c, origin + d * t0);
                bestT = t0;
                bestZ = p.z;
            }
            return best;
        }

        static bool Slab(float o, float d, float min, float max, ref float t0, ref float t1)
        {
            if (Math.Abs(d) < 1e-9f) return o >= min && o <= max;
            float a = (min - o) / d, b = (max - o) / d;
            t0 = Math.Max(t0, Math.Min(a, b));
            t1 = Math.Min(t1, Math.Max(a, b));
            return t0 <= t1;
        }
    }

    public static class Application
    {
        public static int loadedLevel { get; internal set; }
        public static string loadedLevelName { get; internal set; } = "";
        public static bool isPlaying => !Host.editMode;

        public static void LoadLevel(string name) => Host.Load(Host.scenes.FindIndex(s => s.name == name), name);
        public static void LoadLevel(int index) => Host.Load(index, index.ToString());
        public static void Quit() => Host.quit = true;
        public static void OpenURL(string url) => Host.openedUrls.Add(url);
    }

    public static class Input
    {
        internal static List<Touch> touches = new List<Touch>();
        internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> lastKeys = keys;

        public static int touchCount => touches.Count;
        public static Touch GetTouch(int index) => touches[index];
        public static bool GetKey(KeyCode key) => keys.Contains(key);
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key) && !lastKeys.Contains(key);
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();

        public static bool HasKey(string key) => prefs.ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) => prefs.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static void SetInt(string key, int value) => prefs[key] = value;
        public static string GetString(string key) => prefs.TryGetValue(key, out var v) && v is string s ? s : "";
        public static void SetString(string key, string value) => prefs[key] = value;
        public static void DeleteAll() => prefs.Clear();
    }

    public static class Resources
    {
        /// <summary>
        /// Looks up objects the host registered rather than Unity's Resources folders; a missing
        /// path still gives null.
        /// </summary>
        public static Object Load(string path) => Host.resources.TryGetValue(path, out var o) ? o : null;
    }

    public static class Screen
    {
        /// <summary>
        /// The screen is fixed at 600×1024 pixels in this stub, unlike Unity, which reports the
        /// real window or device size.
        /// </summary>
        public static int width => 600;
        public static int height => 1024;
    }

    // Orthographic, looking down -z at the screen's centre.
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        public static Camera main => Host.all.Where(g => g.tag == "MainCamera" && g.activeInHierarchy)
            .Select(g => g.Get<Camera>()).FirstOrDefault(c => c is not null);

        public float pixelWidth => Screen.width;
        public float pixelHeight => Screen.height;
        float unit => 2 * orthographicSize / pixelHeight;

        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            var c = transform.position;
            return new Vector3(c.x + (s.x - pixelWidth / 2) * unit, c.y + (s.y - pixelHeight / 2) * unit, c.z + s.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var c = transform.position;
            return new Vector3((p.x - c.x) / unit + pixelWidth / 2, (p.y - c.y) / unit + pixelHeight / 2, p.z - c.z);
        }
    }

    public class Animator : Behaviour
    {
        internal readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public bool GetBool(string name) => values.TryGetValue(name, out var v) && v is true;
        public void SetBool(string name, bool value) => values[name] = value;
        public void SetInteger(string name, int value) => values[name] = value;
    }

    public class AudioClip : Object
    {
        internal float length;
    }

    // Plays from Play until Stop, or unless looping until the clip's length (at least the frame it started in).
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1;
        [NonSerialized] bool playing;
        [NonSerialized] int frame;
        [NonSerialized] double start;

        public bool isPlaying => playing && (loop || frame == Host.frame || Time.frameCount / 60.0 < start + (clip?.length ?? 0));

        public void Play()
        {
            playing = true;
            frame = Host.frame;
            start = Time.frameCount / 60.0;
        }

        public void Stop() => playing = false;
    }

    public class Renderer : Component
    {
        public int sortingOrder;

        // Centred on the object: the sprite's size in units times |lossy scale|; zero without a sprite.
        public Bounds bounds
        {
            get
            {
                var s = (this as SpriteRenderer)?.sprite;
                var k = transform.lossyScale;
                var size = s is null ? new Vector3() : new Vector3(
                    s.rect.width / s.pixelsPerUnit * Math.Abs(k.x), s.rect.height / s.pixelsPerUnit * Math.Abs(k.y), 0);
                return new Bounds(transform.position, size);
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class TextMesh : Component
    {
        public string text = "";
    }

    public class ParticleSystem : Component { }

    public class Collider2D : Behaviour { }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal Vector2 half
        {
            get
            {
                var k = transform.lossyScale;
                return new Vector2(size.x * Math.Abs(k.x) / 2, size.y * Math.Abs(k.y) / 2);
            }
        }
    }

    public class Texture : Object
    {
        public int width { get; internal set; }
        public int height { get; internal set; }
    }

    public class Texture2D : Texture
    {
        readonly Color[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && x < width && y >= 0 && y < height) pixels[y * width + x] = color;
        }

        /// <summary>
        /// Apply does nothing in this stub; in Unity it uploads the changed pixels to the graphics
        /// card.
        /// </summary>
        public void Apply() { }
    }

    public class Sprite : Object
    {
        internal Texture2D texture;
        internal Rect rect;
        internal float pixelsPerUnit;

        Sprite() { }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) =>
            new Sprite { texture = texture, rect = rect, pixelsPerUnit = pixelsPerUnit };
    }

    public static class GUI
    {
        public static Color color = Color.white;
        public static int depth;

        /// <summary>
        /// Draws nothing in this stub, unlike Unity, which draws the texture in the GUI pass.
        /// </summary>
        public static void DrawTexture(Rect position, Texture image) { }
    }

    public static class Gizmos
    {
        public static Color color = Color.white;

        public static void DrawLine(Vector3 from, Vector3 to) => Host.gizmoLines.Add(new GizmoLine { from = from, to = to, color = color });
    }

    public static class Debug
    {
        public static void Log(object message) => Host.log(Text(message));
        public static void LogError(object message) => Host.log("Error: " + Text(message));
        /// <summary>
        /// Both DrawRay overloads draw nothing in this stub; Unity draws the line in the Scene
        /// view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }

        static string Text(object o) => o is null ? "Null" : o is IFormattable f ? f.ToString(null, CultureInfo.InvariantCulture) : o.ToString();
    }
}

// Stand-in for Unity's resources and plain components (Resources, prefabs, materials, meshes, sound, particles, animation, GUI, UI Text and Image, EventTrigger): values kept, nothing drawn or heard.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.Loader;

namespace UnityEngine
{
    public class TextAsset : Object { public string text { get; internal set; } }
    public class Texture : Object { }
    public class Texture2D : Texture { }
    public class Sprite : Object { }
    public class AudioClip : Object { }
    public class Font : Object { }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public Color color { get; set; } = Color.white;
        public Texture mainTexture { get; set; }
        /// <summary>
        /// SetColor only records the value under its name here, so color never changes; in Unity,
        /// setting the material's main color property also changes color.
        /// </summary>
        public void SetColor(string propertyName, Color value) => colors[propertyName] = value;
    }

    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public int[] triangles { get; set; } = new int[0];
        /// <summary>
        /// RecalculateNormals and RecalculateBounds do nothing in this stub; in Unity they compute
        /// the normals and bounds from the vertices and triangles.
        /// </summary>
        public void RecalculateNormals() { }
        public void RecalculateBounds() { }
    }

    public class MeshFilter : Component
    {
        public Mesh mesh { get; set; }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        /// <summary>
        /// A plain property in this stub, which returns and shares the assigned instance; Unity's
        /// getter copies the shared material the first time it is read, so that changes stay on
        /// this renderer.
        /// </summary>
        public Material material { get; set; }
    }

    public class MeshRenderer : Renderer { }

    // PlayOneShot prints "sound: NAME" instead of playing; with no clip it plays nothing.
    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip) { if (clip != null) Console.WriteLine("sound: " + clip.name); }
        public void Stop() { }
    }

    public class ParticleSystem : Component
    {
        float speed = 1;
        public MainModule main => new MainModule(this);

        public struct MainModule
        {
            readonly ParticleSystem system;
            internal MainModule(ParticleSystem system) { this.system = system; }
            public float simulationSpeed { get => system.speed; set => system.speed = value; }
        }
    }

    public class Animation : Behaviour
    {
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Play always returns true here, and isPlaying stays true until Stop; Unity's Play returns
        /// false when there is no default clip, and isPlaying turns false when the clip ends.
        /// </summary>
        public bool Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class GUIStyleState { public Color textColor { get; set; } }

    public class GUIStyle
    {
        public int fontSize { get; set; }
        public GUIStyleState normal { get; } = new GUIStyleState();
    }

    public static class GUI
    {
        public static void Label(Rect position, string text, GUIStyle style) { }
    }

    // Reads Assets/Resources under the project's root; the same path and kind always give the same instance.
    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        static string root;

        public static string Root => root ?? (root = FindRoot(Directory.GetCurrentDirectory()) ?? FindRoot(AppContext.BaseDirectory));

        static string FindRoot(string dir)
        {
            for (; dir != null; dir = Path.GetDirectoryName(dir))
                if (Directory.Exists(Path.Combine(dir, "Assets", "Resources"))) return Path.Combine(dir, "Assets", "Resources");
            return null;
        }

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        static Object Load(string path, Type type)
        {
            string dir = Path.Combine(Root, Path.GetDirectoryName(path) ?? "");
            string file = Directory.Exists(dir) ? Array.Find(Directory.GetFiles(dir), f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path)) : null;
            if (file == null) return null;
            string ext = Path.GetExtension(file).ToLowerInvariant();
            bool sprite = type == typeof(Sprite);
            string key = path + (sprite ? "#sprite" : "");
            if (!loaded.TryGetValue(key, out Object asset))
            {
                switch (ext)
                {
                    case ".json": case ".txt": asset = new TextAsset { text = File.ReadAllText(file) }; break;
                    case ".prefab": asset = Prefab.Load(file); break;
                    case ".mat": asset = new Material(); break;
                    case ".png": case ".jpg": asset = sprite ? new Sprite() : (Object)new Texture2D(); break;
                    case ".wav": asset = new AudioClip(); break;
                    default: return null;
                }
                asset.name = Path.GetFileName(path);
                loaded[key] = asset;
            }
            return type.IsInstanceOfType(asset) ? asset : null;
        }
    }

    // A prefab is plain text, one line an object: "PATH | COMPONENTS | ATTR | ...". The first PATH names the root,
    // the others are paths under it; ATTRs are tag=, trigger, material=, pos=, rot=, scale=, active=false, text=, sprite=, fill=.
    static class Prefab
    {
        internal static GameObject Load(string file)
        {
            GameObject root = null;
            foreach (string raw in File.ReadAllLines(file))
            {
                if (raw.Trim().Length == 0 || raw.TrimStart().StartsWith("#")) continue;
                string[] fields = raw.Split('|');
                string path = fields[0].Trim();
                string[] types = fields.Length > 1 ? fields[1].Split(' ', StringSplitOptions.RemoveEmptyEntries) : new string[0];
                bool rect = Array.IndexOf(types, "RectTransform") >= 0;
                GameObject go;
                if (root == null) go = root = new GameObject(path, true, rect);
                else
                {
                    int slash = path.LastIndexOf('/');
                    Transform parent = slash < 0 ? root.transform : root.transform.Find(path.Substring(0, slash));
                    go = new GameObject(path.Substring(slash + 1), true, rect);
                    go.transform.SetParent(parent, false);
                }
                foreach (string type in types) go.AddComponent(FindType(type));
                for (int i = 2; i < fields.Length; i++) Apply(go, fields[i].Trim());
            }
            return root;
        }

        static void Apply(GameObject go, string attr)
        {
            int eq = attr.IndexOf('=');
            string key = eq < 0 ? attr : attr.Substring(0, eq), value = eq < 0 ? "" : attr.Substring(eq + 1);
            switch (key)
            {
                case "tag": go.tag = value; break;
                case "trigger": foreach (Collider c in go.GetComponents<Collider>()) c.isTrigger = true; break;
                case "material": go.GetComponent<Renderer>().material = Resources.Load<Material>(value); break;
                case "pos": go.transform.localPosition = Vec(value); break;
                case "rot": go.transform.localRotation = Quaternion.Euler(Vec(value)); break;
                case "scale": go.transform.localScale = Vec(value); break;
                case "active": go.SetActive(value != "false"); break;
                case "text": go.GetComponent<UI.Text>().text = value; break;
                case "sprite": go.GetComponent<UI.Image>().sprite = Resources.Load<Sprite>(value); break;
                case "fill": go.GetComponent<UI.Image>().fillAmount = float.Parse(value, CultureInfo.InvariantCulture); break;
                default: throw new FormatException("prefab attribute: " + attr);
            }
        }

        static Vector3 Vec(string s)
        {
            string[] p = s.Split(',');
            return new Vector3(float.Parse(p[0], CultureInfo.InvariantCulture), float.Parse(p[1], CultureInfo.InvariantCulture), float.Parse(p[2], CultureInfo.InvariantCulture));
        }

        // Engine types first, then the scripts' classes in the assemblies loaded beside this one.
        static Type FindType(string name)
        {
            foreach (Type t in typeof(Object).Assembly.GetTypes())
                if (t.Name == name && typeof(Component).IsAssignableFrom(t)) return t;
            foreach (var asm in AssemblyLoadContext.GetLoadContext(typeof(Object).Assembly).Assemblies)
            {
                Type t = asm.GetType(name);
                if (t != null && typeof(Component).IsAssignableFrom(t)) return t;
            }
            throw new TypeLoadException("prefab component: " + name);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour { public string text { get; set; } = ""; }

    public class Image : Behaviour
    {
        public Sprite sprite { get; set; }
        public float fillAmount { get; set; } = 1;
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }

    public class EventTrigger : MonoBehaviour
    {
        /// <summary>
        /// The body is empty in this stub; Unity's EventTrigger runs the callbacks in its triggers
        /// list for the click.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData eventData) { }
    }
}

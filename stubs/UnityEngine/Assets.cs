// Stand-in for Unity's assets: Resources, TextAsset, Texture2D, Sprite, RenderTexture, Font, and prefabs read from layout files.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using BigGustave;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class Font : Object { }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class RenderTexture : Texture
    {
        internal Color[] pixels;
        public static RenderTexture active;
        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }
    }

    public class Texture2D : Texture
    {
        internal Color[] pixels;
        public Texture2D(int width, int height) { Resize(width, height); }
        /// <summary>
        /// The format and mip-chain arguments are ignored here. Every texture holds a single level
        /// of Color pixels, whereas Unity allocates the requested format and mip levels.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }
        void Resize(int w, int h)
        {
            width = w;
            height = h;
            pixels = new Color[w * h];
        }
        /// <summary>
        /// Unlike Unity, this stub doesn't clamp or wrap coordinates by the wrap mode. An x past
        /// the width reads into the next row, and any coordinate outside the array throws.
        /// </summary>
        public Color GetPixel(int x, int y) => pixels[y * width + x];
        /// <summary>Copies a rectangle of the active render texture into this one at (destX, destY).</summary>
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true)
        {
            var rt = RenderTexture.active;
            // With no active render texture this stub copies nothing, where Unity reads from the
            // screen's back buffer instead.
            if (rt == null) return;
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++)
                {
                    int sx = (int)source.x + x, sy = (int)source.y + y, dx = destX + x, dy = destY + y;
                    if (sx < rt.width && sy < rt.height && dx < width && dy < height) pixels[dy * width + dx] = rt.pixels[sy * rt.width + sx];
                }
        }
        /// <summary>
        /// This is empty here because pixels are read straight from the array. In Unity it uploads
        /// the changed pixels to the graphics card.
        /// </summary>
        public void Apply() { }
        public byte[] EncodeToPNG()
        {
            var builder = PngBuilder.Create(width, height, true);
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    Color32 c = pixels[(height - 1 - y) * width + x];
                    builder.SetPixel(new Pixel(c.r, c.g, c.b, c.a, false), x, y);
                }
            return builder.Save();
        }
        /// <summary>
        /// This stub decodes only PNG. JPG data, which Unity accepts, makes Png.Open fail, so the
        /// method gives false and the texture keeps its earlier size and pixels; a .jpg loaded
        /// through Resources therefore stays a blank 2×2 texture.
        /// </summary>
        public bool LoadImage(byte[] data)
        {
            try
            {
                var png = Png.Open(data);
                Resize(png.Width, png.Height);
                for (int y = 0; y < height; y++)
                    for (int x = 0; x < width; x++)
                    {
                        var p = png.GetPixel(x, y);
                        pixels[(height - 1 - y) * width + x] = new Color32(p.R, p.G, p.B, p.A);
                    }
                return true;
            }
            catch (Exception) { return false; }
        }
    }

    public class Sprite : Object
    {
        public Rect rect { get; private set; }
        /// <summary>
        /// The texture and pivot arguments are dropped, so a sprite here carries only its rect,
        /// unlike Unity's, which keeps both.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { rect = rect };
    }

    /// <summary>Loads from the Resources folder beside the program; a missing asset gives null.</summary>
    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path) => Load(path, typeof(Object));
        public static Object Load(string path, Type type)
        {
            var dir = Path.Combine(Root, Path.GetDirectoryName(path) ?? "");
            if (!Directory.Exists(dir)) return null;
            foreach (var file in Directory.GetFiles(dir, Path.GetFileName(path) + ".*").OrderBy(f => f))
            {
                var asset = Asset(file, type);
                if (asset != null) return asset;
            }
            return null;
        }

        static Object Asset(string file, Type type)
        {
            var ext = Path.GetExtension(file).ToLowerInvariant();
            if (ext == ".meta") return null;
            var key = file + "|" + (type == typeof(Sprite) ? "sprite" : "");
            if (!cache.TryGetValue(key, out var asset))
            {
                var name = Path.GetFileNameWithoutExtension(file);
                switch (ext)
                {
                    case ".txt": case ".json": case ".bytes":
                        asset = new TextAsset { name = name, text = File.ReadAllText(file) };
                        break;
                    case ".png": case ".jpg":
                        var tex = new Texture2D(2, 2) { name = name };
                        tex.LoadImage(File.ReadAllBytes(file));
                        asset = type == typeof(Sprite) ? Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f)) : (Object)tex;
                        asset.name = name;
                        break;
                    case ".wav":
                        asset = new AudioClip { name = name, length = WavLength(File.ReadAllBytes(file)) };
                        break;
                    case ".ttf": case ".otf": case ".fontsettings":
                        asset = new Font { name = name };
                        break;
                    case ".prefab":
                        asset = Layout.Build(File.ReadAllLines(file)).First();
                        asset.name = name;
                        break;
                    default:
                        return null;
                }
                cache[key] = asset;
            }
            if (asset is GameObject go && type != typeof(Object) && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
            return type.IsInstanceOfType(asset) ? asset : null;
        }

        /// <summary>Seconds of sound from the fmt and data chunks of a RIFF WAVE file.</summary>
        static float WavLength(byte[] b)
        {
            int byteRate = 0;
            for (int i = 12; i + 8 <= b.Length;)
            {
                var id = System.Text.Encoding.ASCII.GetString(b, i, 4);
                int size = BitConverter.ToInt32(b, i + 4);
                if (id == "fmt ") byteRate = BitConverter.ToInt32(b, i + 16);
                if (id == "data" && byteRate > 0) return (float)size / byteRate;
                i += 8 + size + (size & 1);
            }
            return 0;
        }
    }

    /// <summary>
    /// Reads the layout format of prefabs and scenes: one object a line, two spaces of indent per level,
    /// `name Component Component(field=value, ...) !inactive tag=game`, `#` starts a comment.
    /// </summary>
    internal static class Layout
    {
        class Pending { public GameObject go; public string type; public List<(string, string)> fields; }

        /// <summary>Builds the roots of a layout as templates when asked from Resources, or as scene objects.</summary>
        public static List<GameObject> Build(string[] lines, bool inScene = false)
        {
            var roots = new List<GameObject>();
            var stack = new List<GameObject>();
            var pending = new List<Pending>();
            var inactive = new List<GameObject>();
            World.buildingTemplate = true;
            try
            {
                foreach (var raw in lines)
                {
                    var line = raw;
                    int hash = line.IndexOf('#');
                    if (hash >= 0) line = line.Substring(0, hash);
                    if (line.Trim().Length == 0) continue;
                    int depth = (line.Length - line.TrimStart(' ').Length) / 2;
                    var tokens = Tokens(line.Trim());
                    var go = new GameObject(tokens[0]);
                    stack.RemoveRange(depth, stack.Count - depth);
                    if (depth == 0) roots.Add(go);
                    else
                    {
                        go.transform.parentField = stack[depth - 1].transform;
                        stack[depth - 1].transform.children.Add(go.transform);
                    }
                    stack.Add(go);
                    foreach (var token in tokens.Skip(1))
                    {
                        if (token == "!inactive") inactive.Add(go);
                        else if (token.StartsWith("tag=")) go.tag = token.Substring(4);
                        else
                        {
                            int open = token.IndexOf('(');
                            var type = open < 0 ? token : token.Substring(0, open);
                            var fields = open < 0 ? new List<(string, string)>() : token.Substring(open + 1, token.Length - open - 2)
                                .Split(',').Select(f => f.Split(new[] { '=' }, 2)).Select(kv => (kv[0].Trim(), kv[1].Trim())).ToList();
                            pending.Add(new Pending { go = go, type = type, fields = fields });
                        }
                    }
                }
                var comps = pending.Select(p =>
                {
                    var type = TypeOf(p.type);
                    if (typeof(Transform).IsAssignableFrom(type)) return p.go.transform;
                    var c = (Component)Activator.CreateInstance(type, true);
                    c.gameObjectField = p.go;
                    p.go.components.Add(c);
                    return c;
                }).ToList();
                for (int i = 0; i < pending.Count; i++)
                    foreach (var (field, value) in pending[i].fields) Set(comps[i], field, value, roots);
                foreach (var go in inactive) go.activeSelfField = false;
            }
            finally { World.buildingTemplate = false; }
            if (!inScene) return roots;
            return roots.Select(r => (GameObject)World.Clone(r, null)).Select(c => { c.name = c.name.Substring(0, c.name.Length - 7); return c; }).ToList();
        }

        static List<string> Tokens(string line)
        {
            var tokens = new List<string>();
            int depth = 0;
            bool quoted = false;
            var current = new System.Text.StringBuilder();
            foreach (var ch in line)
            {
                if (ch == '"') { quoted = !quoted; continue; }
                if (ch == '(') depth++;
                if (ch == ')') depth--;
                if (ch == ' ' && depth == 0 && !quoted)
                {
                    if (current.Length > 0) tokens.Add(current.ToString());
                    current.Clear();
                }
                else current.Append(ch);
            }
            if (current.Length > 0) tokens.Add(current.ToString());
            return tokens;
        }

        static Dictionary<string, Type> types;
        /// <summary>A component class by full or short name, from the program's assemblies beside it, as Unity loads the game's scripts.</summary>
        static Type TypeOf(string name)
        {
            if (types == null)
            {
                types = new Dictionary<string, Type>();
                foreach (var file in Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
                {
                    Type[] all;
                    try { all = Assembly.Load(AssemblyName.GetAssemblyName(file)).GetTypes(); }
                    catch (Exception) { continue; }
                    foreach (var t in all.Where(t => typeof(Component).IsAssignableFrom(t)))
                    {
                        types[t.FullName] = t;
                        types.TryAdd(t.Name, t);
                    }
                }
            }
            return types.TryGetValue(name, out var type) ? type : throw new InvalidOperationException("layout: no component named " + name);
        }

        static void Set(Component c, string field, string value, List<GameObject> roots)
        {
            var type = c.GetType();
            var f = type.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy);
            var p = f == null ? type.GetProperty(field) : null;
            var ft = f?.FieldType ?? p?.PropertyType ?? throw new InvalidOperationException("layout: " + type.Name + " has no field " + field);
            object v;
            if (typeof(Events.UnityEventBase).IsAssignableFrom(ft))
            {
                var dot = value.LastIndexOf('.');
                var target = Find(c.transform, value.Substring(0, dot), roots);
                ((Events.UnityEventBase)(f != null ? f.GetValue(c) : p.GetValue(c))).AddPersistent(target, value.Substring(dot + 1), c);
                return;
            }
            if (ft == typeof(string)) v = value;
            else if (ft == typeof(bool)) v = value == "true";
            else if (ft == typeof(int)) v = int.Parse(value, CultureInfo.InvariantCulture);
            else if (ft == typeof(float)) v = float.Parse(value, CultureInfo.InvariantCulture);
            else if (ft.IsEnum) v = Enum.Parse(ft, value);
            else if (ft == typeof(Vector2) || ft == typeof(Vector3))
            {
                var n = value.Split(';').Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
                var v3 = new Vector3(n[0], n[1], n.Length > 2 ? n[2] : 0);
                v = ft == typeof(Vector2) ? (object)(Vector2)v3 : v3;
            }
            else
            {
                var t = Path(c.transform, value, roots) ?? throw new InvalidOperationException("layout: no object at " + value);
                v = ft == typeof(GameObject) ? t.gameObject : typeof(Transform).IsAssignableFrom(ft) ? (object)t : t.gameObject.GetComponent(ft);
            }
            if (f != null) f.SetValue(c, v); else p.SetValue(c, v);
        }

        static Transform Path(Transform from, string path, List<GameObject> roots) =>
            path == "." ? from : from.Find(path) ?? roots.Select(r => r.name == path ? r.transform : r.transform.Find(path)).FirstOrDefault(t => t != null);

        /// <summary>The component of that type on the nearest ancestor, else anywhere in the layout.</summary>
        static Component Find(Transform from, string typeName, List<GameObject> roots)
        {
            var type = TypeOf(typeName);
            for (var t = from; t != null; t = t.parentField)
            {
                var c = t.gameObject.GetComponent(type);
                if (c != null) return c;
            }
            return roots.SelectMany(World.Tree).Select(g => g.GetComponent(type)).FirstOrDefault(c => c != null)
                ?? throw new InvalidOperationException("layout: no " + typeName + " for a listener");
        }
    }
}

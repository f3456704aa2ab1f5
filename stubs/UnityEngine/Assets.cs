// Stand-in for Unity's asset types (TextAsset, Sprite, Texture, AudioClip, Material, ...) and prefab assets:
// art is a blank placeholder, a prefab is built from the stand-in's text placeholder (the engine is not available here).
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] data;
        public TextAsset() : this("") { }
        public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text); }
        internal TextAsset(byte[] bytes, string name) { data = bytes; this.name = name; }
        public string text => Encoding.UTF8.GetString(data).TrimStart('\uFEFF');
        public byte[] bytes => data;
        public override string ToString() => text;
    }
    public class Texture : Object
    {
        /// <summary>
        /// Textures hold no pixels and report 64 by 64 unless a size is given.
        /// </summary>
        public virtual int width { get; set; } = 64;
        public virtual int height { get; set; } = 64;
    }
    public class Texture2D : Texture
    {
        public Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }
    public class RenderTexture : Texture
    {
        public RenderTexture() { }
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
        public void Release() { }
    }
    public class Sprite : Object
    {
        public Texture2D texture { get; internal set; } = new Texture2D();
        public Rect rect => new Rect(0, 0, texture.width, texture.height);
        /// <summary>
        /// rect and pivot are ignored, so the sprite always covers its whole texture, unlike Unity.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, name = texture?.name };
    }
    public class AudioClip : Object
    {
        public float length { get; internal set; } = 1f;
    }
    public class Shader : Object
    {
        /// <summary>
        /// Always gives a new shader, where Unity gives null for an unknown name.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }
    public class Material : Object
    {
        public Material() { }
        /// <summary>
        /// The shader is ignored and the shader property stays null, unlike Unity.
        /// </summary>
        public Material(Shader shader) { }
        public Material(Material source) { name = source?.name; }
        public Color color { get; set; } = Color.white;
        public Shader shader { get; set; }
    }
    public class RuntimeAnimatorController : Object { }

    internal static class Assets
    {
        static readonly string[] Audio = { ".mp3", ".wav", ".ogg" };
        static readonly string[] Image = { ".png", ".jpg", ".jpeg", ".psd", ".tga" };
        internal static readonly string[] Text = { ".json", ".txt", ".bytes", ".csv", ".xml" };

        // The asset asked for: a prefab template (GameObject or the component asked for), or a blank asset of that type.
        internal static Object Make(Type type, string name, string prefabText, string ext = null, Func<string, Type, Object> assets = null)
        {
            // Asked for as plain Object, the type is guessed: "Sound" in the name or an audio
            // extension gives an AudioClip, an image extension a Texture2D, and anything else a
            // GameObject.
            if (type == typeof(Object))
                type = prefabText != null ? typeof(GameObject) : Audio.Contains(ext) || name.Contains("Sound") ? typeof(AudioClip)
                    : Image.Contains(ext) ? typeof(Texture2D) : typeof(GameObject);
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type) || type.IsInterface)
            {
                var go = prefabText != null ? Prefab(name, prefabText, assets) : new GameObject(name, true);
                if (type == typeof(GameObject)) return go;
                var c = go.GetComponent(type);
                // A component the template lacks is added to it, where Unity would return null.
                if (c == null && !type.IsAbstract && !type.IsInterface) { c = go.AddComponent(type); Inspector.Fill(new[] { go }, null, go); }
                return c;
            }
            if (type.IsAbstract || !typeof(Object).IsAssignableFrom(type)) return null;
            var a = (Object)Activator.CreateInstance(type, true);
            a.name = name;
            return a;
        }

        // Builds a prefab template from the placeholder text format (see README / brief).
        internal static GameObject Prefab(string name, string text, Func<string, Type, Object> assets)
        {
            var root = new GameObject(name, true);
            var sets = new System.Collections.Generic.List<(GameObject, string, string)>();
            foreach (var raw in text.Split('\n'))
            {
                string line = raw.Split('#')[0].Trim();
                if (line.Length == 0) continue;
                var go = root;
                // A line such as "Body/Hand: Image tag=UI" finds or makes Body under the root and
                // Hand under Body, then works on Hand; a line without a colon works on the root.
                int colon = line.IndexOf(':');
                if (colon >= 0)
                {
                    foreach (var part in line.Substring(0, colon).Trim().Split('/'))
                    {
                        var t = go.transform.Find(part);
                        if (t == null) { t = new GameObject(part, true).transform; t.SetParentRaw(go.transform); }
                        go = t.gameObject;
                    }
                    line = line.Substring(colon + 1);
                }
                var items = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                foreach (var it in items.Where(i => !i.Contains('=') && i != "inactive"))
                {
                    var type = TypeFinder.Find(it);
                    if (type != null && typeof(Component).IsAssignableFrom(type) && go.GetComponent(type) == null) go.AddComponent(type);
                }
                foreach (var it in items)
                {
                    if (it == "inactive") go.activeSelfValue = false;
                    else if (it.StartsWith("tag=")) go.tag = it.Substring(4);
                    else if (it.StartsWith("layer=")) go.layer = int.Parse(it.Substring(6));
                    else if (it.Contains('=')) sets.Add((go, it.Substring(0, it.IndexOf('=')), it.Substring(it.IndexOf('=') + 1)));
                }
            }
            // Member values are set only after every line has made its objects, so an "@"
            // reference can name an object from a later line.
            foreach (var (go, target, value) in sets) Set(go, target, value, root, assets);
            Inspector.Fill(new[] { root }, null, root);
            return root;
        }

        internal static void Set(GameObject go, string target, string value, GameObject root, Func<string, Type, Object> assets)
        {
            int dot = target.IndexOf('.');
            string tn = target.Substring(0, dot), member = target.Substring(dot + 1);
            var c = go.components.FirstOrDefault(x => { for (var t = x.GetType(); t != null; t = t.BaseType) if (t.Name == tn) return true; return false; });
            const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy;
            FieldInfo f = null; PropertyInfo p = null;
            for (var t = c?.GetType(); t != null && f == null && p == null; t = t.BaseType)
            { f = t.GetField(member, all | BindingFlags.DeclaredOnly); p = f == null ? t.GetProperty(member, all | BindingFlags.DeclaredOnly) : null; }
            if (f == null && (p == null || !p.CanWrite)) { Debug.LogWarning("Prefab " + root.name + ": no member " + target); return; }
            Type mt = f?.FieldType ?? p.PropertyType;
            Type et = Inspector.ElementType(mt);
            object v;
            if (et != null && (value.StartsWith("@") || value.StartsWith("$")))
            {
                var refs = value.Split(',').Select(x => Ref(x, et, root, assets)).ToArray();
                IList list = mt.IsArray ? Array.CreateInstance(et, refs.Length) : (IList)Activator.CreateInstance(mt);
                for (int i = 0; i < refs.Length; i++) if (mt.IsArray) list[i] = refs[i]; else list.Add(refs[i]);
                v = list;
            }
            else if (et != null) v = Inspector.Sized(mt, int.Parse(value), c, member, root, new System.Collections.Generic.Queue<(Component, int)>(), 0);
            else if (value.StartsWith("@") || value.StartsWith("$")) v = Ref(value, mt, root, assets);
            else if (typeof(Events.UnityEventBase).IsAssignableFrom(mt)) // "Type.Method" or "Type.Method(constant)": a persistent call to the active object of that type
            {
                var ev = (Events.UnityEventBase)Activator.CreateInstance(mt, true); var tm = value.TrimEnd(')').Split('.', '(');
                ev.persistent.Add(() => { var o = Object.FindObjectOfType(TypeFinder.Find(tm[0])); var m = o?.GetType().GetMethods().FirstOrDefault(x => x.Name == tm[1] && x.GetParameters().Length == tm.Length - 2);
                    m?.Invoke(o, tm.Length > 2 ? new[] { Convert(m.GetParameters()[0].ParameterType, tm[2]) } : null); });
                v = ev;
            }
            else v = Convert(mt, value);
            if (f != null) f.SetValue(c, v); else p.SetValue(c, v);
        }

        // "@Path": an object of this prefab ("@." the root); "$Name": another asset beside it.
        static object Ref(string v, Type t, GameObject root, Func<string, Type, Object> assets)
        {
            if (v.StartsWith("$")) return assets?.Invoke(v.Substring(1), t);
            string p = v.Substring(1);
            var go = p == "." ? root : root.transform.Find(p)?.gameObject;
            if (go == null || t == typeof(GameObject)) return go;
            return t == typeof(RectTransform) ? RectTransform.Of(go) : t == typeof(Transform) ? go.transform : go.Has(t);
        }

        internal static object Convert(Type t, string s)
        {
            var inv = CultureInfo.InvariantCulture;
            if (t == typeof(string)) return s;
            if (t.IsEnum) return Enum.Parse(t, s, true);
            if (t == typeof(Vector2) || t == typeof(Vector3))
            {
                var n = s.Split(',').Select(x => float.Parse(x, inv)).ToArray();
                return t == typeof(Vector2) ? new Vector2(n[0], n[1]) : (object)new Vector3(n[0], n[1], n.Length > 2 ? n[2] : 0);
            }
            return System.Convert.ChangeType(s, t, inv);
        }
    }
}

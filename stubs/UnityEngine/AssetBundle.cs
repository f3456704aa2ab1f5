// Stand-in for Unity's UnityEngine.AssetBundle: a bundle is a ZIP archive whose entry names are asset paths (the engine is not available here).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        internal static readonly Dictionary<string, AssetBundle> loaded = new Dictionary<string, AssetBundle>();
        readonly Dictionary<string, byte[]> entries = new Dictionary<string, byte[]>();
        readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        readonly HashSet<string> loading = new HashSet<string>();
        string file;

        public static AssetBundle LoadFromFile(string path)
        {
            string full = Path.GetFullPath(path);
            if (loaded.ContainsKey(full)) { Debug.LogError("The AssetBundle '" + path + "' can't be loaded because another AssetBundle with the same files is already loaded."); return null; }
            var b = new AssetBundle { file = full, name = Path.GetFileName(path) };
            try
            {
                using (var zip = ZipFile.OpenRead(full))
                    foreach (var e in zip.Entries.Where(e => !e.FullName.EndsWith("/")))
                        using (var s = e.Open()) using (var m = new MemoryStream()) { s.CopyTo(m); b.entries[e.FullName] = m.ToArray(); }
            }
            catch (Exception e) when (e is IOException || e is InvalidDataException || e is UnauthorizedAccessException)
            {
                Debug.LogError("Unable to read header from archive file: " + path);
                return null;
            }
            return loaded[full] = b;
        }
        public static AssetBundleCreateRequest LoadFromFileAsync(string path)
        {
            // Loads at once, so the request is already done, whereas Unity loads in the
            // background.
            var r = new AssetBundleCreateRequest { assetBundle = LoadFromFile(path) };
            r.done = true; r.prog = 1;
            return r;
        }

        public Object LoadAsset(string name) => LoadAsset(name, typeof(Object));
        public T LoadAsset<T>(string name) where T : Object => LoadAsset(name, typeof(T)) as T;
        public Object LoadAsset(string name, Type type)
        {
            string key = entries.Keys.FirstOrDefault(k => string.Equals(k, name, StringComparison.OrdinalIgnoreCase))
                ?? entries.Keys.FirstOrDefault(k => string.Equals(Path.GetFileNameWithoutExtension(k), name, StringComparison.OrdinalIgnoreCase));
            if (key == null) return null;
            if (cache.TryGetValue(key + "|" + type.FullName, out var o)) return o;
            string ext = Path.GetExtension(key).ToLowerInvariant(), asset = Path.GetFileNameWithoutExtension(key);
            if (Assets.Text.Contains(ext) && (type == typeof(Object) || type == typeof(TextAsset))) o = new TextAsset(entries[key], asset);
            else if (ext == ".prefab")
            {
                // A prefab that refers back to itself while it is being built gets null for that
                // reference.
                if (!loading.Add(key)) return null;
                try { o = Assets.Make(type, asset, Encoding.UTF8.GetString(entries[key]), null, LoadAsset); } finally { loading.Remove(key); }
            }
            else if (type == typeof(TextAsset)) o = null;
            else o = Assets.Make(type, asset, null, ext);
            return cache[key + "|" + type.FullName] = o;
        }
        public bool Contains(string name) => entries.Keys.Any(k => string.Equals(k, name, StringComparison.OrdinalIgnoreCase));
        public string[] GetAllAssetNames() => entries.Keys.Select(k => k.ToLowerInvariant()).ToArray();
        /// <summary>
        /// The argument is ignored and assets already loaded stay usable, whereas Unity's
        /// Unload(true) also destroys them.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects) { loaded.Remove(file); destroyed = true; }
        public static void UnloadAllAssetBundles(bool unloadAllObjects) { foreach (var b in loaded.Values.ToArray()) b.Unload(unloadAllObjects); }
    }

    public class AssetBundleCreateRequest : AsyncOperation
    {
        public AssetBundle assetBundle { get; internal set; }
    }
}

// Stand-in for Unity's UnityEngine.Resources: reads the Resources folder copied beside the program (the engine is not available here).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path, Type systemTypeInstance)
        {
            string key = path + "|" + systemTypeInstance.FullName;
            if (cache.TryGetValue(key, out var o) && o != null) return o;
            o = LoadFile(path, systemTypeInstance);
            if (o != null) cache[key] = o;
            return o;
        }

        static Object LoadFile(string path, Type type)
        {
            string full = Path.Combine(Root, path), name = Path.GetFileName(path);
            if (type == typeof(Object) || type == typeof(TextAsset))
            {
                string file = Assets.Text.Select(e => full + e).FirstOrDefault(File.Exists);
                if (file != null) return new TextAsset(File.ReadAllBytes(file), name);
                if (type == typeof(TextAsset)) return null;
            }
            string prefab = full + ".prefab";
            string dir = Path.GetDirectoryName(path);
            return Assets.Make(type, name, File.Exists(prefab) ? File.ReadAllText(prefab) : null, null,
                (n, t) => Load(string.IsNullOrEmpty(dir) ? n : dir + "/" + n, t));
        }

        /// <summary>
        /// Frees nothing and returns an operation that is already done, while Unity unloads
        /// unreferenced assets over time.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { done = true, prog = 1 };
        /// <summary>
        /// Empty body: the asset stays in the cache, whereas Unity frees it.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload) { }
    }
}

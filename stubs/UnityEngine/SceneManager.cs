// Stand-in for Unity's UnityEngine.SceneManagement (scenes are built from the host's registry; the engine is not available here).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
        public bool isLoaded => name != null;
        public bool IsValid() => name != null;
    }

    // A root object of a registered scene: name, tag, active flag, component type names, and
    // optional sizes of array/list inspector fields ("Type.field=size").
    public class SceneObject
    {
        public string name, tag;
        public bool active = true;
        public string[] components, sizes = new string[0];
        public SceneObject(string name, params string[] components) { this.name = name; this.components = components; }
    }

    public static class SceneRegistry
    {
        internal static readonly List<(string name, SceneObject[] roots)> scenes = new List<(string, SceneObject[])>();
        public static void Register(string sceneName, params SceneObject[] roots)
        {
            scenes.RemoveAll(s => s.name == sceneName);
            scenes.Add((sceneName, roots));
        }
        public static void Clear() => scenes.Clear();
    }

    public static class SceneManager
    {
        static Scene active;
        static string pending;
        static readonly List<(AsyncOperation op, string scene, int frames)> asyncLoads = new List<(AsyncOperation, string, int)>();

        public static Scene GetActiveScene() => active;
        /// <summary>
        /// Gives 0 before the first load and never more than 1, while Unity counts every loaded
        /// scene, including additive ones.
        /// </summary>
        public static int sceneCount => active.name == null ? 0 : 1;
        /// <summary>
        /// The mode is ignored, so an Additive load still destroys the earlier non-persistent
        /// roots, unlike Unity, which keeps the scenes already loaded.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => pending = sceneName;
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single) => pending = SceneRegistry.scenes[sceneBuildIndex].name;
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            var op = new AsyncOperation();
            asyncLoads.Add((op, sceneName, 0));
            return op;
        }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single) => LoadSceneAsync(SceneRegistry.scenes[sceneBuildIndex].name, mode);

        internal static void StepAsync()
        {
            for (int i = 0; i < asyncLoads.Count; i++)
            {
                var (op, scene, frames) = asyncLoads[i];
                // Progress rises by a fixed 0.3 a step whatever the scene, reading 0.3, 0.6 and
                // then 0.9, and finishes on that third step if activation is allowed; Unity's
                // progress follows the real load.
                op.prog = Math.Min(0.9f, (frames + 1) * 0.3f);
                asyncLoads[i] = (op, scene, frames + 1);
                if (op.prog >= 0.9f && op.allowSceneActivation) { asyncLoads.RemoveAt(i); pending = scene; op.prog = 1f; op.done = true; return; }
            }
        }

        internal static void LoadPending()
        {
            if (pending == null) return;
            string s = pending; pending = null;
            Load(s);
        }

        internal static void ResetState() { active = default; pending = null; asyncLoads.Clear(); }

        static void Load(string sceneName)
        {
            int index = SceneRegistry.scenes.FindIndex(x => x.name == sceneName);
            if (index < 0) { Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings"); return; }
            foreach (var go in Engine.objects.ToArray())
                if (!go.destroyed && go.transform.parent == null && !go.persistent) Engine.DestroyNow(go);
            Engine.destroyQueue.RemoveAll(d => d.obj.destroyed);
            active = new Scene { name = sceneName, buildIndex = index };
            Engine.levelLoadTime = Time.time;
            var made = new List<GameObject>();
            var sets = new List<(GameObject, string)>();
            Engine.loading = true;
            try
            {
                foreach (var r in SceneRegistry.scenes[index].roots)
                {
                    // "Parent/Child" names make the child under a (new or earlier) parent object.
                    var path = r.name.Split('/');
                    Transform parent = null;
                    foreach (var part in path.Take(path.Length - 1))
                    {
                        var p = parent == null ? made.FirstOrDefault(m => m.name == part)?.transform : parent.Find(part);
                        if (p == null) { p = new GameObject(part) { filled = true }.transform; p.SetParentRaw(parent); if (parent == null) made.Add(p.gameObject); }
                        parent = p;
                    }
                    var go = new GameObject(path[path.Length - 1]) { filled = true };
                    go.transform.SetParentRaw(parent);
                    if (r.tag != null) go.tag = r.tag;
                    go.activeSelfValue = r.active;
                    foreach (var t in r.components)
                    {
                        // "layer=N" and "Type.member=value" as in a prefab placeholder (after the types they set).
                        if (t.StartsWith("layer=")) { go.layer = int.Parse(t.Substring(6)); continue; }
                        if (t.Contains('=')) { sets.Add((go, t)); continue; }
                        var type = TypeFinder.Find(t);
                        if (type != null && typeof(Component).IsAssignableFrom(type)) Engine.Guard(null, "AddComponent " + t, () => go.AddComponent(type));
                    }
                    if (parent == null) made.Add(go);
                }
                // Set once every object is made, so "@Child" may name an object of a later entry.
                foreach (var (go, t) in sets) Assets.Set(go, t.Substring(0, t.IndexOf('=')), t.Substring(t.IndexOf('=') + 1), go, Resources.Load);
                var sizes = SceneRegistry.scenes[index].roots.SelectMany(r => r.sizes).ToArray();
                Inspector.Fill(made, sizes, null);
            }
            finally { Engine.loading = false; }
            foreach (var go in made) if (go.activeInHierarchy && !go.destroyed) Engine.ActivateTree(go);
        }
    }
}

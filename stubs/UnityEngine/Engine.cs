// Stand-in for Unity's player loop: the frame loop, messages and object lifetime (the engine is not available here).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 60f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<(Object obj, float at)> destroyQueue = new List<(Object, float)>();
        internal static bool loading;
        internal static float levelLoadTime;
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        internal class Invocation { public MonoBehaviour owner; public string method; public float due, rate; }

        // Every live scene component (active or not), for the physics and animation stand-ins.
        internal static IEnumerable<Component> AllComponents()
        {
            foreach (var go in objects.ToArray())
                if (!go.destroyed) foreach (var c in go.components.ToArray()) if (!c.destroyed) yield return c;
        }
        static List<Component> Live() => AllComponents().Where(c => c.IsEnabled && c.go.activeInHierarchy).ToList();

        public static bool QuitRequested => Application.quitRequested;
        public static Type FindType(string name) => TypeFinder.Find(name);
        public static void Run(float seconds) { for (int i = (int)Math.Round(seconds / FrameTime); i > 0; i--) Step(); }

        public static void Step()
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = FrameTime; Time.unscaledTime += FrameTime;
            Time.deltaTime = FrameTime * Time.timeScale; Time.time += Time.deltaTime;
            SceneManager.StepAsync();
            Starts();
            if (Time.timeScale > 0)
            {
                foreach (var c in Live())
                {
                    if (c.destroyed || !c.IsEnabled || !c.go.activeInHierarchy) continue;
                    if (c is MonoBehaviour) Call(c, "FixedUpdate"); else Guard(c, "FixedUpdate", () => c.EngineFixedUpdate(Time.deltaTime));
                }
                Guard(null, "Physics2D.Simulate", () => Physics2D.Simulate(Time.deltaTime));
            }
            Starts();
            foreach (var c in Live())
            {
                if (c.destroyed || !c.IsEnabled || !c.go.activeInHierarchy) continue;
                if (c is MonoBehaviour mb) { if (mb.started) Call(c, "Update"); } else Guard(c, "Update", () => c.EngineUpdate(Time.deltaTime));
            }
            RunCoroutines(false);
            foreach (var inv in invokes.ToArray())
            {
                if (inv.due > Time.time || !invokes.Contains(inv)) continue;
                if (inv.owner.destroyed) { invokes.Remove(inv); continue; }
                if (inv.rate < 0) invokes.Remove(inv); else inv.due += Math.Max(inv.rate, 0.0001f);
                Call(inv.owner, inv.method);
            }
            foreach (var c in Live()) if (c is MonoBehaviour mb && mb.started && !c.destroyed && c.IsEnabled && c.go.activeInHierarchy) Call(c, "LateUpdate");
            RunCoroutines(true);
            foreach (var d in destroyQueue.ToArray())
                if (d.at <= Time.time) { destroyQueue.Remove(d); if (!d.obj.destroyed) DestroyNow(d.obj); }
            SceneManager.LoadPending();
        }

        static void Starts()
        {
            foreach (var c in Live())
                if (c is MonoBehaviour mb && !mb.started && c.awoken && !c.destroyed && c.IsEnabled && c.go.activeInHierarchy)
                {
                    mb.started = true;
                    var m = Find(c.GetType(), "Start", 0);
                    if (m != null && typeof(System.Collections.IEnumerator).IsAssignableFrom(m.ReturnType))
                    { try { mb.StartCoroutine((System.Collections.IEnumerator)m.Invoke(c, null)); } catch (Exception e) { Report(c.GetType().Name + ".Start", e); } }
                    else Call(c, "Start");
                }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var co in coroutines.ToArray())
                if (co.Ready(endOfFrame)) co.Advance();
            coroutines.RemoveAll(c => c.done);
        }

        internal static MethodInfo Find(Type type, string name, int argc)
        {
            if (methods.TryGetValue((type, name, argc), out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == argc && !x.IsGenericMethodDefinition);
            return methods[(type, name, argc)] = m;
        }

        // Calls a message method by name; false when the component has none.
        internal static bool Call(Component c, string name, object arg = null)
        {
            var m = arg != null ? Find(c.GetType(), name, 1) : null;
            object[] args = null;
            if (m != null && m.GetParameters()[0].ParameterType.IsInstanceOfType(arg)) args = new[] { arg };
            else m = Find(c.GetType(), name, 0);
            if (m == null) return false;
            try { m.Invoke(c, args); }
            catch (Exception e) { Report(c.GetType().Name + "." + name, e); }
            return true;
        }

        internal static void Guard(Component c, string what, Action a)
        {
            try { a(); } catch (Exception e) { Report(c == null ? what : c.GetType().Name + "." + what, e); }
        }

        internal static void Report(string where, Exception e)
        {
            if (e is TargetInvocationException t && t.InnerException != null) e = t.InnerException;
            string at = (e.StackTrace ?? "").Split('\n').FirstOrDefault(l => !l.Contains("UnityEngine."))?.Trim();
            Console.WriteLine("[frame " + Time.frameCount + "] Exception in " + where + ": " + e.GetType().Name + ": " + e.Message + (string.IsNullOrEmpty(at) ? "" : " (" + at + ")"));
        }

        internal static void Activate(Component c)
        {
            if (c.destroyed || !c.go.activeInHierarchy) return;
            if (!c.awoken) { c.awoken = true; Call(c, "Awake"); }
            if (!c.destroyed && c.IsEnabled && !c.enabledLive && c.go.activeInHierarchy) { c.enabledLive = true; Call(c, "OnEnable"); }
        }
        internal static void ActivateTree(GameObject go)
        {
            foreach (var c in go.components.ToArray()) Activate(c);
            foreach (var ch in go.transform.children.ToArray()) if (ch.gameObject.activeSelf && go.activeInHierarchy) ActivateTree(ch.gameObject);
        }
        static void Disable(Component c)
        {
            if (!c.enabledLive) return;
            c.enabledLive = false;
            Call(c, "OnDisable");
        }
        static void DeactivateTree(GameObject go)
        {
            foreach (var c in go.components.ToArray())
            {
                Disable(c);
                if (c is MonoBehaviour) foreach (var co in coroutines) if (co.owner == c) co.done = true;
            }
            foreach (var ch in go.transform.children.ToArray()) DeactivateTree(ch.gameObject);
        }
        internal static void ActiveChanged(GameObject go, bool was)
        {
            if (go.isAsset || loading) return;
            bool now = go.activeInHierarchy;
            if (now && !was) ActivateTree(go); else if (!now && was) DeactivateTree(go);
        }
        internal static void EnabledChanged(Behaviour b)
        {
            if (b.go == null || b.go.isAsset || loading || !b.go.activeInHierarchy) return;
            if (b.enabled) Activate(b); else Disable(b);
        }

        internal static void DestroyNow(Object o)
        {
            if (o is GameObject go)
            {
                if (go.activeInHierarchy && !go.isAsset) DeactivateTree(go);
                go.transform.SetParentRaw(null);
                Kill(go);
            }
            else if (o is Component c && !(c is Transform))
            {
                Disable(c);
                if (c.awoken && c is MonoBehaviour) Call(c, "OnDestroy");
                Forget(c);
                c.go.components.Remove(c);
            }
            else o.destroyed = true;
        }
        static void Kill(GameObject go)
        {
            foreach (var ch in go.transform.children.ToArray()) Kill(ch.gameObject);
            foreach (var c in go.components.ToArray()) if (c.awoken && c is MonoBehaviour && !go.isAsset) Call(c, "OnDestroy");
            foreach (var c in go.components) Forget(c);
            go.destroyed = true;
            objects.Remove(go);
        }
        static void Forget(Component c)
        {
            c.destroyed = true;
            invokes.RemoveAll(i => i.owner == c);
            foreach (var co in coroutines) if (co.owner == c) co.done = true;
        }

        // Clears every object, timer and cache (for tests that start the game afresh).
        public static void Reset()
        {
            loading = true;
            foreach (var go in objects.ToArray()) if (go.transform.parent == null && !go.destroyed) DestroyNow(go);
            loading = false;
            objects.Clear(); coroutines.Clear(); invokes.Clear(); destroyQueue.Clear();
            Time.time = Time.unscaledTime = 0; Application.quitRequested = false; Time.frameCount = 0; Time.timeScale = 1;
            levelLoadTime = 0;
            SceneManager.ResetState();
            Resources.cache.Clear(); AssetBundle.loaded.Clear();
            PlayerPrefs.loadedFrom = null;
        }
    }
}

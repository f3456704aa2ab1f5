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
        static readonly Dictionary<string, int> reported = new Dictionary<string, int>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        internal class Invocation { public MonoBehaviour owner; public string method; public float due, rate; }

        // Every live scene component (active or not), for the physics and animation stand-ins.
        // Kept until an object or component comes or goes; a new list then, so callers may iterate while it changes.
        internal static IReadOnlyList<Component> AllComponents()
        {
            if (all == null) all = objects.Where(go => !go.destroyed).SelectMany(go => go.components).Where(c => !c.destroyed).ToList();
            return all;
        }
        static List<Component> all;
        internal static void Changed() => all = null;
        // Enabled components of active objects, walking the hierarchy from the roots.
        static List<Component> Live()
        {
            var r = new List<Component>();
            foreach (var go in objects.ToArray()) if (go.transform.parent == null) Collect(go, r);
            return r;
        }
        static void Collect(GameObject go, List<Component> r)
        {
            if (!go.activeSelfValue || go.destroyed) return;
            foreach (var c in go.components) if (!c.destroyed && c.IsEnabled) r.Add(c);
            foreach (var ch in go.transform.children) Collect(ch.gameObject, r);
        }

        sealed class Msgs { public MethodInfo update, lateUpdate, fixedUpdate; }
        static readonly Dictionary<Type, Msgs> messages = new Dictionary<Type, Msgs>();
        static Msgs Messages(Component c)
        {
            var t = c.GetType();
            if (!messages.TryGetValue(t, out var m))
                messages[t] = m = new Msgs { update = Find(t, "Update", 0), lateUpdate = Find(t, "LateUpdate", 0), fixedUpdate = Find(t, "FixedUpdate", 0) };
            return m;
        }
        static void Invoke(Component c, MethodInfo m, string name)
        {
            if (m == null) return;
            try { m.Invoke(c, null); } catch (Exception e) { Report(c.GetType().Name + "." + name, e); }
        }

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
            // One physics step runs per frame, using the frame's scaled delta, unlike Unity, which
            // runs FixedUpdate at a fixed timestep, zero or several times per frame.
            if (Time.timeScale > 0)
            {
                foreach (var c in Live())
                {
                    if (c.destroyed || !c.IsEnabled || !c.go.activeInHierarchy) continue;
                    if (c is MonoBehaviour fb) { if (fb.started) Invoke(c, Messages(c).fixedUpdate, "FixedUpdate"); }
                    else try { c.EngineFixedUpdate(Time.deltaTime); } catch (Exception e) { Report(c.GetType().Name + ".FixedUpdate", e); }
                }
                try { Physics2D.Simulate(Time.deltaTime); } catch (Exception e) { Report("Physics2D.Simulate", e); }
            }
            Starts();
            foreach (var c in Live())
            {
                if (c is MonoBehaviour mb)
                {
                    var m = Messages(c).update;
                    if (m != null && mb.started && !c.destroyed && c.IsEnabled && c.go.activeInHierarchy) Invoke(c, m, "Update");
                }
                else if (!c.destroyed && c.IsEnabled && c.go.activeInHierarchy)
                    try { c.EngineUpdate(Time.deltaTime); } catch (Exception e) { Report(c.GetType().Name + ".Update", e); }
            }
            RunCoroutines(false);
            foreach (var inv in invokes.ToArray())
            {
                if (inv.due > Time.time || !invokes.Contains(inv)) continue;
                if (inv.owner.destroyed) { invokes.Remove(inv); continue; }
                // Every frame lasts exactly FrameTime, even unscaled, unlike Unity, where frame
                // times come from the real clock.
                if (inv.rate < 0) invokes.Remove(inv); else inv.due += Math.Max(inv.rate, 0.0001f);
                Call(inv.owner, inv.method);
            }
            foreach (var c in Live())
                if (c is MonoBehaviour mb && Messages(c).lateUpdate is MethodInfo m && mb.started && !c.destroyed && c.IsEnabled && c.go.activeInHierarchy) Invoke(c, m, "LateUpdate");
            RunCoroutines(true);
            foreach (var d in destroyQueue.ToArray())
                if (d.at <= Time.time) { destroyQueue.Remove(d); if (!d.obj.destroyed) DestroyNow(d.obj); }
            SceneManager.LoadPending();
        }

        static void Starts()
        {
            foreach (var c in Live())
                if (c is MonoBehaviour mb && !mb.started && c.awoken && !c.destroyed && c.IsEnabled && c.go.activeInHierarchy && !Dying(c))
                {
                    mb.started = true;
                    var m = Find(c.GetType(), "Start", 0);
                    if (m != null && typeof(System.Collections.IEnumerator).IsAssignableFrom(m.ReturnType))
                    { try { mb.StartCoroutine((System.Collections.IEnumerator)m.Invoke(c, null)); } catch (Exception e) { Report(c.GetType().Name + ".Start", e); } }
                    else Call(c, "Start");
                }
        }

        // Destroyed before its first frame ends: as in Unity, such an object never gets Start, Update or LateUpdate.
        static bool Dying(Component c) => destroyQueue.Exists(d => d.at <= Time.time && (d.obj == c || d.obj is GameObject g && c.transform.IsChildOf(g.transform)));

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
            var lines = (e.StackTrace ?? "").Split('\n').Select(l => l.Trim()).ToArray();
            string at = lines.FirstOrDefault(l => !l.StartsWith("at System.") && !l.StartsWith("at UnityEngine.")) ?? lines.FirstOrDefault();
            string text = "Exception in " + where + ": " + e.GetType().Name + ": " + e.Message + (string.IsNullOrEmpty(at) ? "" : " (" + at + ")");
            // Each distinct message is printed at most three times, unlike Unity, which logs every
            // exception a script throws.
            reported.TryGetValue(text, out int n);
            reported[text] = ++n;
            if (n <= 3) Console.WriteLine("[frame " + Time.frameCount + "] " + text + (n == 3 ? " (repeats of this one are not shown)" : ""));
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

        /// <summary>
        /// A Transform, like any other Object that is not a GameObject or component, is only
        /// flagged destroyed here, while Unity refuses to destroy a Transform and logs an error.
        /// </summary>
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
            objects.Remove(go); Changed();
        }
        static void Forget(Component c)
        {
            c.destroyed = true; Changed();
            invokes.RemoveAll(i => i.owner == c);
            foreach (var co in coroutines) if (co.owner == c) co.done = true;
        }

        // Clears every object, timer and cache (for tests that start the game afresh).
        public static void Reset()
        {
            loading = true;
            foreach (var go in objects.ToArray()) if (go.transform.parent == null && !go.destroyed) DestroyNow(go);
            loading = false;
            objects.Clear(); Changed(); coroutines.Clear(); invokes.Clear(); destroyQueue.Clear();
            Time.time = Time.unscaledTime = 0; Application.quitRequested = false; Time.frameCount = 0; Time.timeScale = 1;
            levelLoadTime = 0; reported.Clear();
            SceneManager.ResetState();
            Resources.cache.Clear(); AssetBundle.loaded.Clear();
            PlayerPrefs.loadedFrom = null;
        }
    }
}

// Stand-in for the inspector references that Unity's scene and prefab files hold (not available here):
// fills null serialized fields of game components as DESIGN.md says, and finds types by simple name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class TypeFinder
    {
        static readonly Dictionary<string, Type> cache = new Dictionary<string, Type>();
        internal static Type Find(string name)
        {
            if (cache.TryGetValue(name, out var t)) return t;
            try { Assembly.Load("Game"); } catch { }
            foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
            {
                string an = a.GetName().Name;
                if (an.StartsWith("System") || an.StartsWith("Microsoft") || an.StartsWith("xunit") || an == "netstandard" || an == "mscorlib") continue;
                Type[] types;
                try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(x => x != null).ToArray(); }
                t = types.FirstOrDefault(x => x.Name == name && typeof(Component).IsAssignableFrom(x)) ?? types.FirstOrDefault(x => x.Name == name);
                if (t != null) break;
            }
            if (t == null) Console.WriteLine("Type not found (skipped): " + name);
            return cache[name] = t;
        }
    }

    internal static class Inspector
    {
        static readonly Assembly stubs = typeof(Object).Assembly;
        const int MaxDepth = 4;

        internal static bool Serialized(FieldInfo f) =>
            !f.IsStatic && !f.IsLiteral && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), true));

        internal static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (var t = type; t != null && t.Assembly != stubs && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (Serialized(f)) yield return f;
        }

        static bool IsSerializableClass(Type t) => t.IsClass && !t.IsAbstract && t != typeof(string) && !typeof(Object).IsAssignableFrom(t)
            && !(t.Namespace ?? "").StartsWith("System") && (t.IsDefined(typeof(SerializableAttribute), false) || t.Namespace == "UnityEngine.Events")
            && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;

        internal static Type ElementType(Type t) => t.IsArray ? t.GetElementType()
            : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;

        // Fills the game components under the given roots (a scene's, or one prefab template's when template != null).
        internal static void Fill(IEnumerable<GameObject> roots, string[] sizes, GameObject template)
        {
            var size = new Dictionary<string, int>();
            foreach (var s in sizes ?? new string[0])
            {
                var kv = s.Split('=');
                if (kv.Length == 2 && int.TryParse(kv[1], out int n)) size[kv[0].Trim()] = n;
            }
            var queue = new Queue<(Component, int)>();
            foreach (var r in roots.ToArray())
                foreach (var c in r.GetComponentsInChildren(typeof(Component), true))
                    if (c.GetType().Assembly != stubs) queue.Enqueue((c, 0));
            while (queue.Count > 0)
            {
                var (c, depth) = queue.Dequeue();
                var used = new HashSet<Object>(); // two fields of one type are two objects, as in a scene
                foreach (var f in Fields(c.GetType()))
                {
                    object cur = f.GetValue(c);
                    Type ft = f.FieldType, et = ElementType(ft);
                    bool hidden = f.IsDefined(typeof(HideInInspector), true);
                    if (et != null)
                    {
                        if (size.TryGetValue(c.GetType().Name + "." + f.Name, out int n) || size.TryGetValue(f.DeclaringType.Name + "." + f.Name, out n))
                            f.SetValue(c, Sized(ft, n, c, f.Name, template, queue, depth));
                        else if (cur == null) f.SetValue(c, Sized(ft, 0, c, f.Name, template, queue, depth));
                    }
                    else if (typeof(Object).IsAssignableFrom(ft))
                    {
                        if (cur is Object o && o != null) { used.Add(o); continue; }
                        if (hidden) continue;
                        var v = Make(ft, c, f.Name, template, queue, depth, false, used);
                        if (v != null) { f.SetValue(c, v); used.Add(v); }
                    }
                    else if (cur == null && IsSerializableClass(ft)) f.SetValue(c, NewData(ft, 0));
                }
            }
        }

        static object NewData(Type t, int depth)
        {
            object o = Activator.CreateInstance(t, true);
            if (depth < MaxDepth && t.Assembly != stubs)
                foreach (var f in Fields(t))
                    if (f.GetValue(o) == null)
                    {
                        var et = ElementType(f.FieldType);
                        if (et != null) f.SetValue(o, Sized(f.FieldType, 0, null, null, null, null, 0));
                        else if (IsSerializableClass(f.FieldType)) f.SetValue(o, NewData(f.FieldType, depth + 1));
                    }
            return o;
        }

        internal static object Sized(Type ft, int n, Component owner, string name, GameObject template, Queue<(Component, int)> queue, int depth)
        {
            Type et = ElementType(ft);
            IList list = ft.IsArray ? Array.CreateInstance(et, n) : (IList)Activator.CreateInstance(ft);
            // Made entries sit under one holder object named after the field, as list items do in a layout.
            if (n > 0 && (et == typeof(GameObject) || typeof(Component).IsAssignableFrom(et))) owner = Child(owner, name, true, template).transform;
            for (int i = 0; i < n; i++)
            {
                object v = typeof(Object).IsAssignableFrom(et) ? Make(et, owner, name + "_" + i, template, queue, depth, true)
                    : et == typeof(string) ? "" : IsSerializableClass(et) ? NewData(et, 0) : et.IsValueType ? Activator.CreateInstance(et) : null;
                if (ft.IsArray) list[i] = v; else list.Add(v);
            }
            return list;
        }

        static GameObject Child(Component owner, string name, bool active, GameObject template)
        {
            var go = new GameObject(name, template != null) { activeSelfValue = active, filled = true };
            go.transform.SetParentRaw(owner.transform);
            return go;
        }

        // The value of an unset reference: a component of the scene (or template), a new child object carrying it, a blank asset.
        static Object Make(Type ft, Component owner, string name, GameObject template, Queue<(Component, int)> queue, int depth, bool fresh, HashSet<Object> used = null)
        {
            if (ft == typeof(GameObject)) return Child(owner, name, false, template);
            if (ft == typeof(Transform)) return Child(owner, name, true, template).transform;
            if (ft == typeof(RectTransform)) return RectTransform.Of(Child(owner, name, true, template));
            if (typeof(Component).IsAssignableFrom(ft))
            {
                bool game = ft.Assembly != stubs;
                if (!fresh)
                {
                    var same = owner.go.Has(ft);
                    if (same != null && used?.Contains(same) != true) return same;
                    if (game)
                    {
                        var found = (template != null ? template.GetComponentsInChildren(ft, true).Cast<Component>()
                            : Engine.objects.Where(g => !g.destroyed).Select(g => g.Has(ft))).Where(x => x != null && used?.Contains(x) != true)
                            .OrderBy(x => x.transform.root != owner.transform.root).FirstOrDefault(); // one under the owner's own root first
                        if (found != null) return found;
                    }
                }
                if (ft.IsAbstract || depth >= MaxDepth) return null;
                var c = Child(owner, name, !game || fresh, template).AddComponent(ft);
                if (game) queue.Enqueue((c, depth + 1));
                return c;
            }
            if (ft.IsAbstract || ft == typeof(Object)) return null;
            var a = (Object)Activator.CreateInstance(ft, true);
            a.name = name;
            return a;
        }
    }
}

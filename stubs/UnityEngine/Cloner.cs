// Stand-in for Unity's Object.Instantiate: copies an object tree with its components and serialized fields (the engine is not available here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        static readonly MethodInfo memberwise = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        internal static Object Clone(Object original, Transform parent, Vector3? pos, Quaternion? rot, bool worldSpace = false)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var src = original as GameObject ?? (original as Component)?.gameObject;
            // A non-GameObject object gets a shallow memberwise copy here; Unity copies it through
            // serialization.
            if (src == null) { var a = (Object)memberwise.Invoke(original, null); a.name = original.name + "(Clone)"; return a; }
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var copy = CopyTree(src, map);
            foreach (var kv in map)
                if (kv.Key is Component c) CopyFields(c, (Component)kv.Value, map);
            copy.name = src.name + "(Clone)";
            if (src.filled) copy.activeSelfValue = true; // a filled inspector reference stands for an (active) prefab
            var t = copy.transform;
            if (parent != null)
            {
                t.SetParentRaw(parent);
                if (parent.root.gameObject.persistent) copy.persistent = true;
                if (worldSpace && pos == null) { t.position = src.transform.position; t.rotation = src.transform.rotation; }
            }
            if (pos != null) { t.position = pos.Value; t.rotation = rot.Value; }
            Register(copy);
            if (copy.activeInHierarchy && !Engine.loading) Engine.ActivateTree(copy);
            return map[original];
        }

        static void Register(GameObject go)
        {
            go.isAsset = false;
            Engine.objects.Add(go); Engine.Changed();
            foreach (var ch in go.transform.children) Register(ch.gameObject);
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name, true) { tag = src.tag, layer = src.layer, activeSelfValue = src.activeSelf, filled = src.filled };
            map[src] = go;
            if (src.transform is RectTransform) RectTransform.Of(go);
            foreach (var c in src.components)
            {
                if (c.destroyed) continue;
                map[c] = c is Transform ? go.transform : go.AddRaw((Component)Activator.CreateInstance(c.GetType(), true));
            }
            foreach (var ch in src.transform.children)
                if (!ch.destroyed) CopyTree(ch.gameObject, map).transform.SetParentRaw(go.transform);
            return go;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            if (from is Transform ft) ((Transform)to).CopyFrom(ft);
            for (var t = from.GetType(); t != typeof(Component); t = t.BaseType)
            {
                if (t == typeof(MonoBehaviour) || t == typeof(Transform)) continue;
                bool stub = t.Assembly == typeof(Object).Assembly;
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && (stub || Inspector.Serialized(f))) f.SetValue(to, Map(f.GetValue(from), map, 0));
            }
        }

        static object Map(object v, Dictionary<Object, Object> map, int depth)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case string _: return v;
                case Array a:
                    var arr = (Array)a.Clone();
                    for (int i = 0; i < arr.Length; i++) arr.SetValue(Map(arr.GetValue(i), map, depth), i);
                    return arr;
            }
            var type = v.GetType();
            if (Inspector.ElementType(type) != null)
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var x in (IList)v) list.Add(Map(x, map, depth));
                return list;
            }
            // Nested serializable classes are copied down to depth 5 here; Unity's serializer goes
            // 10 levels deep.
            if (depth < 5 && type.IsClass && type.IsDefined(typeof(SerializableAttribute), false) && !(type.Namespace ?? "").StartsWith("System"))
            {
                var c = memberwise.Invoke(v, null);
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (!f.IsInitOnly) f.SetValue(c, Map(f.GetValue(v), map, depth + 1));
                return c;
            }
            return v;
        }
    }
}

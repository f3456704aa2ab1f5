// Stand-in for Unity's UnityEngine.JsonUtility: public and [SerializeField] fields of [Serializable] types (the engine is not available here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));
        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            using (var doc = JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip }))
            {
                if (doc.RootElement.ValueKind != JsonValueKind.Object) throw new ArgumentException("JSON must represent an object type.");
                return Read(doc.RootElement, type, null);
            }
        }
        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            using (var doc = JsonDocument.Parse(json)) Read(doc.RootElement, objectToOverwrite.GetType(), objectToOverwrite);
        }

        static IEnumerable<FieldInfo> Fields(Type t)
        {
            var list = new List<FieldInfo>();
            for (; t != null && t != typeof(object) && t != typeof(ValueType) && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
                list.InsertRange(0, t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(f => !f.IsNotSerialized && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), true))));
            if (t != null && t.Assembly == typeof(Object).Assembly && t.IsValueType)
                list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public));
            return list;
        }

        static object Read(JsonElement e, Type t, object into)
        {
            if (t == typeof(string)) return e.ValueKind == JsonValueKind.String ? e.GetString() : e.ValueKind == JsonValueKind.Null ? null : e.GetRawText();
            if (t == typeof(bool)) return e.ValueKind == JsonValueKind.True || (e.ValueKind == JsonValueKind.Number && e.GetDouble() != 0);
            if (t.IsEnum) return Enum.ToObject(t, e.ValueKind == JsonValueKind.String ? Convert.ToInt64(Enum.Parse(t, e.GetString(), true)) : (long)e.GetDouble());
            if (t.IsPrimitive || t == typeof(decimal))
            {
                if (e.ValueKind != JsonValueKind.Number) return Activator.CreateInstance(t);
                return t == typeof(long) && e.TryGetInt64(out long l) ? l : Convert.ChangeType(e.GetDouble(), t);
            }
            var et = Inspector.ElementType(t);
            if (et != null)
            {
                var items = e.ValueKind == JsonValueKind.Array ? e.EnumerateArray().Select(x => Read(x, et, null)).ToList() : new List<object>();
                IList list = t.IsArray ? Array.CreateInstance(et, items.Count) : (IList)Activator.CreateInstance(t);
                for (int i = 0; i < items.Count; i++) if (t.IsArray) list[i] = items[i]; else list.Add(items[i]);
                return list;
            }
            if (typeof(Object).IsAssignableFrom(t)) return null;
            object o = into ?? Activator.CreateInstance(t, true);
            if (e.ValueKind != JsonValueKind.Object) return o;
            foreach (var f in Fields(t))
                if (e.TryGetProperty(f.Name, out var v)) f.SetValue(o, Read(v, f.FieldType, null));
            return o;
        }

        public static string ToJson(object obj) => ToJson(obj, false);
        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            var ms = new MemoryStream();
            using (var w = new Utf8JsonWriter(ms, new JsonWriterOptions { Indented = prettyPrint, Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
                Write(w, obj, obj.GetType(), 0);
            return Encoding.UTF8.GetString(ms.ToArray());
        }

        static void Write(Utf8JsonWriter w, object v, Type t, int depth)
        {
            if (t == typeof(string)) { w.WriteStringValue((string)v ?? ""); return; }
            if (t == typeof(bool)) { w.WriteBooleanValue((bool)v); return; }
            if (t.IsEnum) { w.WriteNumberValue(Convert.ToInt64(v)); return; }
            if (t == typeof(float)) { w.WriteNumberValue((float)v); return; }
            if (t == typeof(double)) { w.WriteNumberValue((double)v); return; }
            if (t.IsPrimitive) { w.WriteNumberValue(Convert.ToInt64(v)); return; }
            var et = Inspector.ElementType(t);
            if (et != null)
            {
                w.WriteStartArray();
                if (v != null) foreach (var x in (IList)v) Write(w, x, et, depth + 1);
                w.WriteEndArray();
                return;
            }
            // Even a top-level Object is written only as its instanceID here; Unity's ToJson
            // writes the fields of a MonoBehaviour or ScriptableObject passed to it.
            if (typeof(Object).IsAssignableFrom(t)) { w.WriteStartObject(); w.WriteNumber("instanceID", v == null ? 0 : ((Object)v).GetInstanceID()); w.WriteEndObject(); return; }
            w.WriteStartObject();
            if (depth < 10)
            {
                if (v == null) v = Activator.CreateInstance(t, true);
                foreach (var f in Fields(t)) { w.WritePropertyName(f.Name); Write(w, f.GetValue(v), f.FieldType, depth + 1); }
            }
            w.WriteEndObject();
        }
    }
}

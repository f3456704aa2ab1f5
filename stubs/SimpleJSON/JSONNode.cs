// Stand-in for the SimpleJSON library: JSON parsed with System.Text.Json into read-only JSONNode trees.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json;

namespace SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string aJSON) => JSONNode.Parse(aJSON);
    }

    /// <summary>
    /// Nodes are read-only here, unlike SimpleJSON's, which can be set and added to.
    /// </summary>
    public class JSONNode
    {
        readonly JsonValueKind kind;
        readonly string json, value;
        readonly List<JSONNode> items;
        readonly Dictionary<string, JSONNode> fields;

        JSONNode(JsonElement e)
        {
            kind = e.ValueKind;
            json = e.GetRawText();
            switch (kind)
            {
                case JsonValueKind.Object: fields = e.EnumerateObject().GroupBy(p => p.Name).ToDictionary(g => g.Key, g => new JSONNode(g.Last().Value)); break;
                case JsonValueKind.Array: items = e.EnumerateArray().Select(x => new JSONNode(x)).ToList(); break;
                case JsonValueKind.String: value = e.GetString(); break;
                default: value = json; break;
            }
        }

        public static JSONNode Parse(string aJSON)
        {
            using var doc = JsonDocument.Parse(aJSON, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip });
            return new JSONNode(doc.RootElement);
        }

        // A missing index or key gives null, so callers can test `node[key] != null`.
        public JSONNode this[int index]
        {
            get
            {
                var list = items ?? fields?.Values.ToList();
                return list != null && index >= 0 && index < list.Count ? list[index] : null;
            }
        }

        public JSONNode this[string key] => fields != null && fields.TryGetValue(key, out var n) ? n : null;

        public int Count => items?.Count ?? fields?.Count ?? 0;
        public string Value => value ?? "";
        public double AsDouble => double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out double d) ? d : 0;
        public float AsFloat => (float)AsDouble;
        public int AsInt => (int)AsDouble;
        public long AsLong => long.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out long l) ? l : (long)AsDouble;
        /// <summary>
        /// A string that is neither true/false nor a non-zero number, such as "yes", gives false
        /// here, unlike SimpleJSON, where any non-empty value is true.
        /// </summary>
        public bool AsBool => bool.TryParse(Value, out bool b) ? b : AsDouble != 0;
        /// <summary>
        /// Gives the source text as written, where SimpleJSON writes compact JSON.
        /// </summary>
        public override string ToString() => json;

        public static implicit operator string(JSONNode n) => n?.Value;
        public static implicit operator int(JSONNode n) => n == null ? 0 : n.AsInt;
        public static implicit operator float(JSONNode n) => n == null ? 0 : n.AsFloat;
        public static implicit operator double(JSONNode n) => n == null ? 0 : n.AsDouble;
        public static implicit operator long(JSONNode n) => n == null ? 0 : n.AsLong;
        public static implicit operator bool(JSONNode n) => n != null && n.AsBool;

        // A JSON null equals null, as in SimpleJSON.
        public static bool operator ==(JSONNode a, object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.kind == JsonValueKind.Null;
            bool bNull = b == null || (b is JSONNode bn && bn.kind == JsonValueKind.Null);
            return aNull && bNull || !aNull && ReferenceEquals(a, b);
        }

        public static bool operator !=(JSONNode a, object b) => !(a == b);
    }
}

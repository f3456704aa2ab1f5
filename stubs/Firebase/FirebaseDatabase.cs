// Stand-in for the Firebase Unity SDK's Firebase.Database (Realtime Database): one in-memory tree per process.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace Firebase.Database
{
    public sealed class FirebaseDatabase
    {
        public static FirebaseDatabase DefaultInstance { get; } = new FirebaseDatabase();
        /// <summary>
        /// Every path points into one shared in-memory tree. The DatabaseUrl set through
        /// FirebaseApp is ignored, unlike the SDK, which connects to that database.
        /// </summary>
        public DatabaseReference GetReference(string path) => new DatabaseReference(Tree.Split(path));
    }

    public class Query
    {
        internal readonly string[] path;
        internal readonly string orderChild;
        internal readonly int limit;
        internal readonly bool last;

        internal Query(string[] path, string orderChild, int limit, bool last)
        {
            this.path = path; this.orderChild = orderChild; this.limit = limit; this.last = last;
        }

        internal string Spec => string.Join("/", path) + "|" + orderChild + "|" + limit + "|" + last;

        public Query OrderByChild(string child) => new Query(path, child, limit, last);
        public Query LimitToLast(int n) => new Query(path, orderChild, n, true);
        public Query LimitToFirst(int n) => new Query(path, orderChild, n, false);
        /// <summary>
        /// The task is already complete when it is returned, unlike the SDK's read, which can wait
        /// on the server.
        /// </summary>
        public Task<DataSnapshot> GetValueAsync() => Task.FromResult(Tree.Read(this));

        public event EventHandler<ValueChangedEventArgs> ValueChanged
        {
            add => Tree.Listen(this, value);
            remove => Tree.Unlisten(this, value);
        }
    }

    public sealed class DatabaseReference : Query
    {
        internal DatabaseReference(string[] path) : base(path, null, 0, false) { }

        public string Key => path.Length == 0 ? null : path[path.Length - 1];
        public DatabaseReference Child(string childPath) => new DatabaseReference(path.Concat(Tree.Split(childPath)).ToArray());
        public DatabaseReference Push() => Child(Tree.PushKey());
        /// <summary>
        /// The write, and every listener call that has no captured context, happen before this
        /// returns, and the task is already complete. The SDK completes the task only once the
        /// server has accepted the write.
        /// </summary>
        public Task SetValueAsync(object value) { Tree.Write(path, Tree.Normalize(value)); return Task.CompletedTask; }
        public Task SetRawJsonValueAsync(string json) => SetValueAsync(JsonDocument.Parse(json).RootElement);
        public Task RemoveValueAsync() => SetValueAsync(null);
        /// <summary>
        /// The function runs once, under the lock, on the current value. The SDK may call it
        /// several times, first with a locally cached or null value, and runs it again when the
        /// server's value differs.
        /// </summary>
        public Task<DataSnapshot> RunTransaction(Func<MutableData, TransactionResult> transaction) => Tree.Transact(path, transaction);
    }

    public sealed class DataSnapshot
    {
        readonly object node;
        readonly List<string> order;

        internal DataSnapshot(string key, object node, List<string> order = null) { Key = key; this.node = node; this.order = order; }

        public string Key { get; }
        public object Value => Tree.Plain(node);
        public bool Exists => node != null;
        public long ChildrenCount => node is Dictionary<string, object> d ? d.Count : 0;
        public bool HasChild(string childPath) => Child(childPath).Exists;
        public string GetRawJsonValue() => node == null ? null : JsonSerializer.Serialize(Value);

        public DataSnapshot Child(string childPath)
        {
            string[] parts = Tree.Split(childPath);
            return new DataSnapshot(parts.Length == 0 ? Key : parts[parts.Length - 1], Tree.Walk(node, parts));
        }

        public IEnumerable<DataSnapshot> Children =>
            node is Dictionary<string, object> d
                ? (order ?? Tree.SortedKeys(d)).Select(k => new DataSnapshot(k, d[k])).ToList()
                : new List<DataSnapshot>();
    }

    public sealed class MutableData
    {
        internal object node;
        internal MutableData(string key, object node) { Key = key; this.node = node; }

        public string Key { get; }
        public object Value { get => Tree.Plain(node); set => node = Tree.Normalize(value); }
        public long ChildrenCount => node is Dictionary<string, object> d ? d.Count : 0;
    }

    public sealed class TransactionResult
    {
        internal MutableData data;
        public static TransactionResult Success(MutableData data) => new TransactionResult { data = data };
        public static TransactionResult Abort() => new TransactionResult();
    }

    public sealed class DatabaseError
    {
        public string Message { get; internal set; }
    }

    public sealed class ValueChangedEventArgs : EventArgs
    {
        public ValueChangedEventArgs(DataSnapshot snapshot) { Snapshot = snapshot; }
        public DataSnapshot Snapshot { get; }
        /// <summary>
        /// Always null here; the SDK sets it when a listener is cancelled, for example by security
        /// rules.
        /// </summary>
        public DatabaseError DatabaseError { get; }
    }

    // The tree: objects are Dictionary<string, object>; leaves are long, double, string or bool; arrays are
    // stored as objects keyed "0", "1", ... and read back as List<object>, as Firebase does.
    static class Tree
    {
        static readonly object gate = new object();
        static readonly Dictionary<string, object> root = new Dictionary<string, object>();
        static readonly List<Listener> listeners = new List<Listener>();
        static long pushCounter = DateTime.UtcNow.Ticks;

        sealed class Listener
        {
            public Query query;
            public EventHandler<ValueChangedEventArgs> handler;
            public SynchronizationContext context;
            public string json;
        }

        internal static string[] Split(string path) => (path ?? "").Split('/', StringSplitOptions.RemoveEmptyEntries);
        /// <summary>
        /// Keys here are a dash and a 19-digit counter seeded from the clock, not the SDK's
        /// 20-character push IDs made of time and random characters. Both kinds sort in creation
        /// order.
        /// </summary>
        internal static string PushKey() => "-" + Interlocked.Increment(ref pushCounter).ToString("D19");

        internal static object Walk(object node, string[] parts)
        {
            foreach (string p in parts)
                node = node is Dictionary<string, object> d && d.TryGetValue(p, out object c) ? c : null;
            return node;
        }

        internal static DataSnapshot Read(Query q)
        {
            lock (gate)
            {
                string key = q.path.Length == 0 ? null : q.path[q.path.Length - 1];
                object node = Copy(Walk(root, q.path));
                if (!(node is Dictionary<string, object> d) || (q.orderChild == null && q.limit <= 0))
                    return new DataSnapshot(key, node);
                List<string> keys = SortedKeys(d);
                if (q.orderChild != null)
                {
                    string[] child = Split(q.orderChild);
                    keys.Sort((a, b) => { int c = CompareValues(Walk(d[a], child), Walk(d[b], child)); return c != 0 ? c : CompareKeys(a, b); });
                }
                if (q.limit > 0 && keys.Count > q.limit)
                    keys = q.last ? keys.GetRange(keys.Count - q.limit, q.limit) : keys.GetRange(0, q.limit);
                var picked = new Dictionary<string, object>();
                foreach (string k in keys) picked[k] = d[k];
                return new DataSnapshot(key, picked, keys);
            }
        }

        internal static void Write(string[] path, object value)
        {
            List<(Listener, DataSnapshot)> fired;
            lock (gate) { Set(path, value); fired = Changed(path); }
            Fire(fired);
        }

        internal static Task<DataSnapshot> Transact(string[] path, Func<MutableData, TransactionResult> transaction)
        {
            List<(Listener, DataSnapshot)> fired = null;
            DataSnapshot result;
            lock (gate)
            {
                string key = path.Length == 0 ? null : path[path.Length - 1];
                var data = new MutableData(key, Copy(Walk(root, path)));
                TransactionResult r;
                try { r = transaction(data); }
                catch (Exception e) { return Task.FromException<DataSnapshot>(e); }
                if (r != null && r.data != null) { Set(path, Copy(r.data.node)); fired = Changed(path); }
                result = new DataSnapshot(key, Copy(Walk(root, path)));
            }
            if (fired != null) Fire(fired);
            return Task.FromResult(result);
        }

        internal static void Listen(Query q, EventHandler<ValueChangedEventArgs> handler)
        {
            if (handler == null) return;
            var l = new Listener { query = q, handler = handler, context = SynchronizationContext.Current };
            DataSnapshot snap;
            lock (gate) { snap = Read(q); l.json = snap.GetRawJsonValue(); listeners.Add(l); }
            Fire(new List<(Listener, DataSnapshot)> { (l, snap) });
        }

        internal static void Unlisten(Query q, EventHandler<ValueChangedEventArgs> handler)
        {
            lock (gate)
            {
                int i = listeners.FindIndex(l => l.query == q && l.handler == handler); // as the SDK: on the Query it was added to
                if (i >= 0) listeners.RemoveAt(i);
            }
        }

        static List<(Listener, DataSnapshot)> Changed(string[] path)
        {
            var fired = new List<(Listener, DataSnapshot)>();
            foreach (Listener l in listeners)
            {
                int n = Math.Min(path.Length, l.query.path.Length);
                if (!path.Take(n).SequenceEqual(l.query.path.Take(n))) continue;
                DataSnapshot snap = Read(l.query);
                string json = snap.GetRawJsonValue();
                if (json == l.json) continue;
                l.json = json;
                fired.Add((l, snap));
            }
            return fired;
        }

        static void Fire(List<(Listener, DataSnapshot)> fired)
        {
            foreach (var (l, snap) in fired)
            {
                var args = new ValueChangedEventArgs(snap);
                Action call = () =>
                {
                    try { l.handler(l.query, args); }
                    catch (Exception e) { Console.WriteLine("Exception in a ValueChanged handler: " + e); }
                };
                if (l.context != null) l.context.Post(_ => call(), null);
                else call();
            }
        }

        static void Set(string[] path, object value)
        {
            if (path.Length == 0)
            {
                root.Clear();
                if (value is Dictionary<string, object> all) foreach (var kv in all) root[kv.Key] = kv.Value;
                return;
            }
            var chain = new List<Dictionary<string, object>> { root };
            for (int i = 0; i < path.Length - 1; i++)
            {
                if (!(chain[i].TryGetValue(path[i], out object c) && c is Dictionary<string, object> next))
                    chain[i][path[i]] = next = new Dictionary<string, object>();
                chain.Add(next);
            }
            if (value == null) chain[path.Length - 1].Remove(path[path.Length - 1]);
            else chain[path.Length - 1][path[path.Length - 1]] = value;
            for (int i = path.Length - 1; i > 0 && chain[i].Count == 0; i--) chain[i - 1].Remove(path[i - 1]);
        }

        // Turns a value the game writes into the tree's form (ints become long, lists become keyed objects).
        internal static object Normalize(object v)
        {
            switch (v)
            {
                case null: return null;
                case string _: case bool _: return v;
                case sbyte _: case byte _: case short _: case ushort _: case int _: case uint _: case long _:
                    return Convert.ToInt64(v);
                case float _: case double _: case decimal _:
                    double x = Convert.ToDouble(v);
                    return x == Math.Floor(x) && Math.Abs(x) < 9e18 ? (object)(long)x : x;
                case JsonElement e: return FromJson(e);
                case IDictionary dict:
                    var d = new Dictionary<string, object>();
                    foreach (DictionaryEntry kv in dict) { object n = Normalize(kv.Value); if (n != null) d[kv.Key.ToString()] = n; }
                    return d.Count == 0 ? null : d;
                case IEnumerable list:
                    var a = new Dictionary<string, object>();
                    int i = 0;
                    foreach (object item in list) { object n = Normalize(item); if (n != null) a[i.ToString()] = n; i++; }
                    return a.Count == 0 ? null : a;
                default: throw new ArgumentException("Firebase cannot store a value of type " + v.GetType());
            }
        }

        static object FromJson(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object: return Normalize(e.EnumerateObject().ToDictionary(p => p.Name, p => (object)p.Value));
                case JsonValueKind.Array: return Normalize(e.EnumerateArray().Select(x => (object)x).ToList());
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.Number: return e.TryGetInt64(out long l) ? (object)l : Normalize(e.GetDouble());
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }

        // The value as the SDK hands it out: a fresh Dictionary<string, object>, or a List<object> for array-like keys.
        internal static object Plain(object node)
        {
            if (!(node is Dictionary<string, object> d)) return node;
            int max = -1;
            foreach (string k in d.Keys)
            {
                if (!int.TryParse(k, NumberStyles.None, CultureInfo.InvariantCulture, out int i) || i.ToString() != k) { max = int.MaxValue; break; }
                max = Math.Max(max, i);
            }
            if (max < 2 * d.Count)
            {
                var list = new List<object>(new object[max + 1]);
                foreach (var kv in d) list[int.Parse(kv.Key)] = Plain(kv.Value);
                return list;
            }
            var copy = new Dictionary<string, object>();
            foreach (string k in SortedKeys(d)) copy[k] = Plain(d[k]);
            return copy;
        }

        static object Copy(object node)
        {
            if (!(node is Dictionary<string, object> d)) return node;
            if (d.Count == 0) return null;
            var copy = new Dictionary<string, object>();
            foreach (var kv in d) copy[kv.Key] = Copy(kv.Value);
            return copy;
        }

        internal static List<string> SortedKeys(Dictionary<string, object> d)
        {
            var keys = d.Keys.ToList();
            keys.Sort(CompareKeys);
            return keys;
        }

        // Firebase order: keys that are 32-bit integers first, by number; then the rest as strings.
        static int CompareKeys(string a, string b)
        {
            bool ia = int.TryParse(a, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out int na) && na.ToString() == a;
            bool ib = int.TryParse(b, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out int nb) && nb.ToString() == b;
            if (ia && ib) return na.CompareTo(nb);
            if (ia != ib) return ia ? -1 : 1;
            return string.CompareOrdinal(a, b);
        }

        // Firebase order of child values: missing, false, true, numbers, strings, objects.
        static int CompareValues(object a, object b)
        {
            int ra = Rank(a), rb = Rank(b);
            if (ra != rb) return ra.CompareTo(rb);
            if (ra == 3) return Convert.ToDouble(a).CompareTo(Convert.ToDouble(b));
            if (ra == 4) return string.CompareOrdinal((string)a, (string)b);
            return 0;
        }

        static int Rank(object v) => v switch
        {
            null => 0, bool f => f ? 2 : 1, long _ => 3, double _ => 3, string _ => 4, _ => 5
        };
    }
}

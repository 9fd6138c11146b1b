// Stand-in for the SimpleJSON plugin (namespace SimpleJSON), written from its callers in src/.
// A missing key, a null key or an index out of range gives a JSONMissing node: it is "== null", reads as
// ""/false/0/empty, and writing through it creates the entry in its parent. Values are kept as text.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Json;

namespace SimpleJSON
{
    public class JSONNode
    {
        public virtual JSONNode this[string key] { get { return new JSONMissing(this, key); } set { } }
        /// <summary>
        /// In this stub, assigning by int index through a missing node is dropped. SimpleJSON
        /// instead makes an array there and attaches it.
        /// </summary>
        public virtual JSONNode this[int index] { get { return new JSONMissing(this, null); } set { } }
        public virtual int Count { get { return 0; } }
        public virtual IEnumerable<JSONNode> Childs { get { yield break; } }
        public virtual string Value { get { return ""; } set { } }
        public virtual void Add(JSONNode node) { }
        public virtual void Remove(int index) { }
        internal virtual bool isMissing { get { return false; } }

        public bool AsBool
        {
            // Only text that bool.TryParse accepts reads as true here, where SimpleJSON's AsBool
            // also gives true for any other non-empty value such as "1".
            get { bool v; return bool.TryParse(Value, out v) && v; }
            set { Value = value ? "true" : "false"; }
        }
        public int AsInt
        {
            get { int v; return int.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : (int)AsFloat; }
            set { Value = value.ToString(CultureInfo.InvariantCulture); }
        }
        public float AsFloat
        {
            get { float v; return float.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : 0f; }
        }
        public JSONClass AsObject { get { return this as JSONClass; } }

        internal virtual void Write(StringBuilder sb) { sb.Append(JsonSerializer.Serialize(Value)); }
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            Write(sb);
            return sb.ToString();
        }

        public void SaveToFile(string path)
        {
            File.WriteAllText(path, ToString());
        }

        /// <summary>
        /// A file that cannot be read gives null here, where SimpleJSON's LoadFromFile throws, so
        /// callers can test the result for null. Both methods use the JSON text of ToString, where
        /// SimpleJSON's SaveToFile and LoadFromFile use its binary format.
        /// </summary>
        public static JSONNode LoadFromFile(string path)
        {
            string text;
            try
            {
                text = File.ReadAllText(path);
            }
            catch (System.Exception)
            {
                return null;
            }
            return Parse(text);
        }

        public static JSONNode Parse(string text)
        {
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(text, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip }))
                {
                    return From(doc.RootElement);
                }
            }
            catch (JsonException)
            {
                return null;
            }
        }

        static JSONNode From(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    JSONClass c = new JSONClass();
                    foreach (JsonProperty p in e.EnumerateObject()) c[p.Name] = From(p.Value);
                    return c;
                case JsonValueKind.Array:
                    JSONArray a = new JSONArray();
                    foreach (JsonElement x in e.EnumerateArray()) a.Add(From(x));
                    return a;
                case JsonValueKind.String:
                    return new JSONData(e.GetString());
                default:
                    return new JSONData(e.GetRawText());
            }
        }

        public static implicit operator JSONNode(string s) { return new JSONData(s); }
        public static implicit operator string(JSONNode n) { return (object)n == null ? null : n.Value; }

        static bool IsNull(object o) { return o == null || (o is JSONNode && ((JSONNode)o).isMissing); }
        public static bool operator ==(JSONNode a, object b) { return (IsNull(a) && IsNull(b)) || ReferenceEquals(a, b); }
        public static bool operator !=(JSONNode a, object b) { return !(a == b); }
        public override bool Equals(object o) { return this == o; }
        public override int GetHashCode() { return base.GetHashCode(); }
    }

    public class JSONData : JSONNode
    {
        string _value;
        public JSONData(string value) { _value = value; }
        public override string Value { get { return _value ?? ""; } set { _value = value; } }
    }

    // Object: keeps insertion order; an int index gives the n-th value.
    public class JSONClass : JSONNode
    {
        List<string> _keys = new List<string>();
        List<JSONNode> _values = new List<JSONNode>();

        public override JSONNode this[string key]
        {
            get
            {
                int i = key == null ? -1 : _keys.IndexOf(key);
                return i < 0 ? new JSONMissing(this, key) : _values[i];
            }
            set
            {
                if (key == null) return;
                int i = _keys.IndexOf(key);
                if (i < 0)
                {
                    _keys.Add(key);
                    _values.Add(value);
                }
                else
                {
                    _values[i] = value;
                }
            }
        }
        public override JSONNode this[int index]
        {
            get { return index >= 0 && index < _values.Count ? _values[index] : new JSONMissing(this, null); }
            set { if (index >= 0 && index < _values.Count) _values[index] = value; }
        }
        public override int Count { get { return _values.Count; } }
        public override IEnumerable<JSONNode> Childs { get { return _values; } }
        public override void Remove(int index)
        {
            _keys.RemoveAt(index);
            _values.RemoveAt(index);
        }
        internal override void Write(StringBuilder sb)
        {
            sb.Append('{');
            for (int i = 0; i < _keys.Count; i++)
            {
                if (i > 0) sb.Append(',');
                sb.Append(JsonSerializer.Serialize(_keys[i])).Append(':');
                _values[i].Write(sb);
            }
            sb.Append('}');
        }
    }

    public class JSONArray : JSONNode
    {
        List<JSONNode> _list = new List<JSONNode>();

        public override JSONNode this[int index]
        {
            get { return index >= 0 && index < _list.Count ? _list[index] : new JSONMissing(this, null); }
            set
            {
                if (index >= 0 && index < _list.Count) _list[index] = value;
                else _list.Add(value);
            }
        }
        public override int Count { get { return _list.Count; } }
        public override IEnumerable<JSONNode> Childs { get { return _list; } }
        public override void Add(JSONNode node) { _list.Add(node); }
        public override void Remove(int index) { _list.RemoveAt(index); }
        internal override void Write(StringBuilder sb)
        {
            sb.Append('[');
            for (int i = 0; i < _list.Count; i++)
            {
                if (i > 0) sb.Append(',');
                _list[i].Write(sb);
            }
            sb.Append(']');
        }
    }

    // What a missing key/index gives: null-equal and empty until written through, which puts a node
    // under _key in _parent (a value, an object or an array, by the kind of write).
    sealed class JSONMissing : JSONNode
    {
        readonly JSONNode _parent;
        readonly string _key;
        JSONNode _made;

        public JSONMissing(JSONNode parent, string key)
        {
            _parent = parent;
            _key = key;
        }

        JSONNode Make(JSONNode node)
        {
            if (_made == null)
            {
                _made = node;
                // A node made from an int-index miss has no key, so it never reaches the parent
                // here. SimpleJSON's lazy node appends it to the parent instead.
                if (_key != null) _parent[_key] = node;
            }
            return _made;
        }

        internal override bool isMissing { get { return _made == null; } }
        public override string Value
        {
            get { return _made == null ? "" : _made.Value; }
            set { Make(new JSONData(value)).Value = value; }
        }
        public override JSONNode this[string key]
        {
            get { return _made == null ? base[key] : _made[key]; }
            set { Make(new JSONClass())[key] = value; }
        }
        public override void Add(JSONNode node) { Make(new JSONArray()).Add(node); }
    }

    public static class JSON
    {
        public static JSONNode Parse(string text) { return JSONNode.Parse(text); }
    }
}

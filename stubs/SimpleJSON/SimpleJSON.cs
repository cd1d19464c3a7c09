// Stand-in for the SimpleJSON library: hands on to Newtonsoft.Json.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SimpleJSON
{
    public static class JSON
    {
        /// <summary>Parses JSON text; date-like strings stay strings. Bad JSON throws JsonReaderException.</summary>
        public static JSONNode Parse(string aJSON)
        {
            using (JsonTextReader reader = new JsonTextReader(new StringReader(aJSON)) { DateParseHandling = DateParseHandling.None })
            {
                JToken token = JToken.ReadFrom(reader);
                if (reader.Read()) throw new JsonReaderException("Additional text after the JSON value.");
                return JSONNode.Wrap(token, null, null, -1);
            }
        }
    }

    /// <summary>
    /// A view on one JToken. A missing key or index reads as an empty node (Value "", AsInt 0) that
    /// remembers where it would sit, and writing to it adds it to its parent.
    /// </summary>
    public class JSONNode : IEnumerable<JSONNode>
    {
        JToken token;          // null while the node is not in the document
        readonly JSONNode parent;
        readonly string key;   // key in a parent object, or null
        int index;             // index in a parent array (-1: append)

        internal JSONNode(JToken token, JSONNode parent, string key, int index)
        {
            this.token = token; this.parent = parent; this.key = key; this.index = index;
        }

        internal static JSONNode Wrap(JToken t, JSONNode parent, string key, int index)
        {
            if (t is JObject) return new JSONClass((JObject)t, parent, key, index);
            if (t is JArray) return new JSONArray((JArray)t, parent, key, index);
            return new JSONNode(t, parent, key, index);
        }

        // Puts t where this node sits (in its parent, creating the parent as needed).
        void Place(JToken t)
        {
            if (parent != null)
            {
                if (key != null) { JObject o = parent.Container<JObject>(); o[key] = t; t = o[key]; }
                else
                {
                    JArray a = parent.Container<JArray>();
                    if (index >= 0 && index < a.Count) a[index] = t;
                    else { a.Add(t); index = a.Count - 1; }
                    t = a[index];
                }
            }
            token = t;
        }

        T Container<T>() where T : JContainer, new()
        {
            if (!(token is T)) Place(new T());
            return (T)token;
        }

        static JToken TokenOf(JSONNode n)
        {
            return n == null || n.token == null ? JValue.CreateNull() : n.token;
        }

        public JSONNode this[string aKey]
        {
            get
            {
                JObject o = token as JObject;
                JToken child = o != null ? o[aKey] : null;
                return Wrap(child, this, aKey, -1);
            }
            set { Container<JObject>()[aKey] = TokenOf(value); }
        }

        public JSONNode this[int aIndex]
        {
            get
            {
                JArray a = token as JArray;
                if (a != null && aIndex >= 0 && aIndex < a.Count) return Wrap(a[aIndex], this, null, aIndex);
                JObject o = token as JObject;
                if (o != null && aIndex >= 0 && aIndex < o.Count)
                {
                    JProperty p = (JProperty)((IList<JToken>)o)[aIndex];
                    return Wrap(p.Value, this, p.Name, -1);
                }
                return Wrap(null, this, null, -1);
            }
            set
            {
                JArray a = Container<JArray>();
                if (aIndex >= 0 && aIndex < a.Count) a[aIndex] = TokenOf(value);
                else a.Add(TokenOf(value));
            }
        }

        /// <summary>Text of a plain value ("true"/"false" for booleans); "" for null, missing, objects and arrays.</summary>
        public string Value
        {
            get
            {
                JValue v = token as JValue;
                if (v == null || v.Value == null) return "";
                if (v.Value is bool) return (bool)v.Value ? "true" : "false";
                return System.Convert.ToString(v.Value, CultureInfo.InvariantCulture);
            }
            set { SetLeaf(value); }
        }

        void SetLeaf(object v)
        {
            if (token is JValue) ((JValue)token).Value = v;
            else Place(new JValue(v));
        }

        /// <summary>The value as a number, truncated; 0 when it is not numeric. Setting stores a JSON number.</summary>
        public int AsInt
        {
            get
            {
                double d;
                return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? (int)d : 0;
            }
            set { SetLeaf(value); }
        }

        /// <summary>Number of children of an object or array; 0 otherwise.</summary>
        public int Count
        {
            get { JContainer c = token as JContainer; return c != null ? c.Count : 0; }
        }

        /// <summary>Compact JSON text; "null" for a missing node.</summary>
        public string ToJSON()
        {
            return token == null ? "null" : token.ToString(Formatting.None);
        }

        public override string ToString() { return ToJSON(); }

        /// <summary>The values of an object, or the items of an array.</summary>
        public IEnumerator<JSONNode> GetEnumerator()
        {
            if (token is JObject)
                foreach (JProperty p in ((JObject)token).Properties()) yield return Wrap(p.Value, this, p.Name, -1);
            else if (token is JArray)
            {
                JArray a = (JArray)token;
                for (int i = 0; i < a.Count; i++) yield return Wrap(a[i], this, null, i);
            }
        }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

        public static implicit operator JSONNode(string s) { return new JSONNode(new JValue(s), null, null, -1); }
        public static implicit operator string(JSONNode d) { return d == null ? null : d.Value; }
    }

    /// <summary>A JSON object.</summary>
    public class JSONClass : JSONNode
    {
        public JSONClass() : base(new JObject(), null, null, -1) { }
        internal JSONClass(JObject o, JSONNode parent, string key, int index) : base(o, parent, key, index) { }
    }

    /// <summary>A JSON array.</summary>
    public class JSONArray : JSONNode
    {
        public JSONArray() : base(new JArray(), null, null, -1) { }
        internal JSONArray(JArray a, JSONNode parent, string key, int index) : base(a, parent, key, index) { }
    }
}

// Stand-in for the Facebook SDK's MiniJSON: hands on to Newtonsoft.Json.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Facebook.MiniJSON
{
    public static class Json
    {
        /// <summary>
        /// Turns JSON text into Dictionary&lt;string, object&gt;, List&lt;object&gt;, string, long, double,
        /// bool or null. Returns null for null or unreadable text.
        /// </summary>
        public static object Deserialize(string json)
        {
            if (json == null) return null;
            try
            {
                using (JsonTextReader reader = new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None })
                {
                    JToken token = JToken.ReadFrom(reader);
                    return reader.Read() ? null : Plain(token);
                }
            }
            catch (JsonReaderException) { return null; }
        }

        static object Plain(JToken t)
        {
            switch (t.Type)
            {
                case JTokenType.Object:
                    Dictionary<string, object> d = new Dictionary<string, object>();
                    foreach (JProperty p in ((JObject)t).Properties()) d[p.Name] = Plain(p.Value);
                    return d;
                case JTokenType.Array:
                    List<object> l = new List<object>();
                    foreach (JToken item in (JArray)t) l.Add(Plain(item));
                    return l;
                case JTokenType.Integer:
                    object v = ((JValue)t).Value;
                    if (v is long) return v;
                    // Too big for long: the nearest double.
                    return double.Parse(((System.Numerics.BigInteger)v).ToString(CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
                case JTokenType.Float: return (double)t;
                case JTokenType.Boolean: return (bool)t;
                case JTokenType.Null:
                case JTokenType.Undefined: return null;
                default: return (string)t;
            }
        }

        /// <summary>JSON text for dictionaries, lists, strings, numbers, booleans and null.</summary>
        public static string Serialize(object obj)
        {
            return JsonConvert.SerializeObject(obj, Formatting.None);
        }
    }
}

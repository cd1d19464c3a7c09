// Stand-in for the game-server client library (Sfs2X): value conversion and JSON for the data containers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Sfs2X.Entities.Data
{
    /// <summary>
    /// Reads stored values back as the requested type (numbers convert between each other, lists
    /// convert to typed arrays and back) and turns containers into plain JSON and back.
    /// </summary>
    internal static class SFSDataConvert
    {
        static InvalidCastException Mismatch(object value, string wanted)
        {
            return new InvalidCastException("Cannot read a " + value.GetType().Name + " as " + wanted);
        }

        public static long ToLong(object v)
        {
            switch (v)
            {
                case null: return 0L;
                case int i: return i;
                case long l: return l;
                case short s: return s;
                case byte b: return b;
                case float f: return (long)f;
                case double d: return (long)d;
                case bool bo: return bo ? 1L : 0L;
                case string str: return (long)double.Parse(str, NumberStyles.Float, CultureInfo.InvariantCulture);
                default: throw Mismatch(v, "a number");
            }
        }

        public static double ToDouble(object v)
        {
            switch (v)
            {
                case null: return 0d;
                case int i: return i;
                case long l: return l;
                case short s: return s;
                case byte b: return b;
                case float f: return f;
                case double d: return d;
                case bool bo: return bo ? 1d : 0d;
                case string str: return double.Parse(str, NumberStyles.Float, CultureInfo.InvariantCulture);
                default: throw Mismatch(v, "a number");
            }
        }

        /// <summary>True for the stored number types and for enum values.</summary>
        public static bool IsNumeric(object v)
        {
            return v is int || v is long || v is short || v is byte || v is float || v is double || v is Enum;
        }

        /// <summary>An enum value as its underlying long; any other value unchanged.</summary>
        public static object Number(object v)
        {
            return v is Enum ? (object)Convert.ToInt64(v, CultureInfo.InvariantCulture) : v;
        }

        public static int ToInt(object v) { return v is int i ? i : (int)ToLong(v); }
        public static short ToShort(object v) { return v is short s ? s : (short)ToLong(v); }
        public static byte ToByte(object v) { return v is byte b ? b : (byte)ToLong(v); }
        public static float ToFloat(object v) { return v is float f ? f : (float)ToDouble(v); }

        public static bool ToBool(object v)
        {
            switch (v)
            {
                case null: return false;
                case bool b: return b;
                case string s: return bool.Parse(s);
                case float f: return f != 0f;
                case double d: return d != 0d;
                default: return ToLong(v) != 0L;
            }
        }

        /// <summary>A string as is; a container as its JSON text; another scalar as invariant text.</summary>
        public static string ToStr(object v)
        {
            switch (v)
            {
                case null: return null;
                case string s: return s;
                case bool b: return b ? "true" : "false";
                case ISFSObject o: return o.ToJson();
                case ISFSArray a: return a.ToJson();
                case IFormattable f: return f.ToString(null, CultureInfo.InvariantCulture);
                default: throw Mismatch(v, "a string");
            }
        }

        public static ISFSObject ToSFSObject(object v)
        {
            if (v == null) return null;
            if (v is ISFSObject o) return o;
            throw Mismatch(v, "an SFSObject");
        }

        /// <summary>An SFSArray as is; any other list (e.g. an int[]) is copied into a new SFSArray.</summary>
        public static ISFSArray ToSFSArray(object v)
        {
            if (v == null) return null;
            if (v is ISFSArray a) return a;
            if (v is IEnumerable e && !(v is string) && !(v is ISFSObject))
            {
                SFSArray copy = new SFSArray();
                foreach (object item in e) copy.AddRaw(item);
                return copy;
            }
            throw Mismatch(v, "an SFSArray");
        }

        /// <summary>Converts any stored list (typed array or SFSArray) element by element.</summary>
        public static T[] ToArray<T>(object v, Func<object, T> convert)
        {
            if (v == null) return null;
            if (v is T[] same) return same;
            if (v is IEnumerable e && !(v is string) && !(v is ISFSObject))
            {
                List<T> list = new List<T>();
                foreach (object item in e) list.Add(convert(item));
                return list.ToArray();
            }
            throw Mismatch(v, typeof(T).Name + "[]");
        }

        // ---- JSON ----

        public static string ToJson(object container)
        {
            StringWriter sw = new StringWriter(CultureInfo.InvariantCulture);
            using (JsonTextWriter w = new JsonTextWriter(sw))
            {
                w.Formatting = Formatting.None;
                w.FloatFormatHandling = FloatFormatHandling.DefaultValue;
                WriteValue(w, container);
            }
            return sw.ToString();
        }

        public static void WriteValue(JsonWriter w, object v)
        {
            switch (v)
            {
                case null: w.WriteNull(); break;
                case string s: w.WriteValue(s); break;
                case bool b: w.WriteValue(b); break;
                case int i: w.WriteValue(i); break;
                case long l: w.WriteValue(l); break;
                case short sh: w.WriteValue(sh); break;
                case byte by: w.WriteValue(by); break;
                case float f: w.WriteValue(f); break;
                case double d: w.WriteValue(d); break;
                case SFSObject o:
                    w.WriteStartObject();
                    foreach (KeyValuePair<string, object> kv in o.Entries())
                    {
                        w.WritePropertyName(kv.Key);
                        WriteValue(w, kv.Value);
                    }
                    w.WriteEndObject();
                    break;
                case ISFSObject other:
                    w.WriteRawValue(other.ToJson());
                    break;
                case IEnumerable list:
                    w.WriteStartArray();
                    foreach (object item in list) WriteValue(w, item);
                    w.WriteEndArray();
                    break;
                default:
                    throw new InvalidOperationException("Cannot write a " + v.GetType().Name + " as JSON");
            }
        }

        public static JToken ParseToken(string json)
        {
            if (json == null) throw new ArgumentNullException("json");
            using (JsonTextReader r = new JsonTextReader(new StringReader(json)))
            {
                r.DateParseHandling = DateParseHandling.None;
                r.FloatParseHandling = FloatParseHandling.Double;
                JToken token = JToken.ReadFrom(r);
                while (r.Read())
                {
                    if (r.TokenType != JsonToken.Comment)
                        throw new JsonReaderException("Unexpected content after the JSON value");
                }
                return token;
            }
        }

        /// <summary>JSON value to stored value: whole numbers become int (long when too big),
        /// other numbers double, objects SFSObject, arrays SFSArray.</summary>
        public static object FromToken(JToken t)
        {
            switch (t.Type)
            {
                case JTokenType.Null:
                case JTokenType.Undefined:
                    return null;
                case JTokenType.Object:
                    SFSObject o = new SFSObject();
                    foreach (JProperty p in ((JObject)t).Properties()) o.PutRaw(p.Name, FromToken(p.Value));
                    return o;
                case JTokenType.Array:
                    SFSArray a = new SFSArray();
                    foreach (JToken item in (JArray)t) a.AddRaw(FromToken(item));
                    return a;
                case JTokenType.Integer:
                    object raw = ((JValue)t).Value;
                    if (raw is long l) return (l >= int.MinValue && l <= int.MaxValue) ? (object)(int)l : l;
                    if (raw is int i) return i;
                    return Convert.ToDouble(raw, CultureInfo.InvariantCulture); // beyond long
                case JTokenType.Float:
                    return Convert.ToDouble(((JValue)t).Value, CultureInfo.InvariantCulture);
                case JTokenType.Boolean:
                    return (bool)((JValue)t).Value;
                case JTokenType.String:
                    return (string)((JValue)t).Value;
                default:
                    return t.ToString(Formatting.None);
            }
        }
    }
}

// Stand-in for the game-server client library (Sfs2X): typed data containers (keyed object).
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace Sfs2X.Entities.Data
{
    /// <summary>
    /// Keyed container. Values are stored as their .NET types (int, long, float, double, bool, byte,
    /// short, string, typed arrays, ISFSObject, ISFSArray). Get* converts between numeric types and
    /// between lists and typed arrays; a missing or null key reads as the type's default.
    /// </summary>
    public class SFSObject : ISFSObject
    {
        /// <summary>
        /// Values are kept without a type tag, unlike the library, which stores each value together
        /// with its SFS data type. So here a text and a UTF string cannot be told apart at all, and
        /// other values differ only by their .NET type.
        /// </summary>
        readonly Dictionary<string, object> data = new Dictionary<string, object>();

        public SFSObject() { }

        public static SFSObject NewInstance() { return new SFSObject(); }

        /// <summary>Parses a JSON object into nested SFSObject / SFSArray values.</summary>
        public static SFSObject NewFromJsonData(string json)
        {
            JToken token = SFSDataConvert.ParseToken(json);
            if (token.Type != JTokenType.Object)
                throw new ArgumentException("JSON data is not an object: " + token.Type);
            return (SFSObject)SFSDataConvert.FromToken(token);
        }

        internal void PutRaw(string key, object value)
        {
            if (key == null) throw new ArgumentNullException("key");
            data[key] = value;
        }

        internal IEnumerable<KeyValuePair<string, object>> Entries() { return data; }

        object Raw(string key)
        {
            object v;
            return key != null && data.TryGetValue(key, out v) ? v : null;
        }

        public bool ContainsKey(string key) { return key != null && data.ContainsKey(key); }
        public bool IsNull(string key) { return Raw(key) == null; }
        public void RemoveElement(string key) { if (key != null) data.Remove(key); }
        public string[] GetKeys() { return new List<string>(data.Keys).ToArray(); }
        public int Size() { return data.Count; }
        public string ToJson() { return SFSDataConvert.ToJson(this); }
        public override string ToString() { return ToJson(); }

        public void PutNull(string key) { PutRaw(key, null); }
        public void PutInt(string key, int val) { PutRaw(key, val); }
        public void PutLong(string key, long val) { PutRaw(key, val); }
        public void PutFloat(string key, float val) { PutRaw(key, val); }
        public void PutDouble(string key, double val) { PutRaw(key, val); }
        public void PutBool(string key, bool val) { PutRaw(key, val); }
        public void PutByte(string key, byte val) { PutRaw(key, val); }
        public void PutShort(string key, short val) { PutRaw(key, val); }
        public void PutUtfString(string key, string val) { PutRaw(key, val); }
        public void PutText(string key, string val) { PutRaw(key, val); }
        public void PutIntArray(string key, int[] val) { PutRaw(key, val); }
        public void PutLongArray(string key, long[] val) { PutRaw(key, val); }
        public void PutFloatArray(string key, float[] val) { PutRaw(key, val); }
        public void PutBoolArray(string key, bool[] val) { PutRaw(key, val); }
        public void PutUtfStringArray(string key, string[] val) { PutRaw(key, val); }
        public void PutSFSObject(string key, ISFSObject val) { PutRaw(key, val); }
        public void PutSFSArray(string key, ISFSArray val) { PutRaw(key, val); }

        public int GetInt(string key) { return SFSDataConvert.ToInt(Raw(key)); }
        public long GetLong(string key) { return SFSDataConvert.ToLong(Raw(key)); }
        public float GetFloat(string key) { return SFSDataConvert.ToFloat(Raw(key)); }
        public double GetDouble(string key) { return SFSDataConvert.ToDouble(Raw(key)); }
        public bool GetBool(string key) { return SFSDataConvert.ToBool(Raw(key)); }
        public byte GetByte(string key) { return SFSDataConvert.ToByte(Raw(key)); }
        public short GetShort(string key) { return SFSDataConvert.ToShort(Raw(key)); }
        public string GetUtfString(string key) { return SFSDataConvert.ToStr(Raw(key)); }
        public string GetText(string key) { return SFSDataConvert.ToStr(Raw(key)); }
        public int[] GetIntArray(string key) { return SFSDataConvert.ToArray(Raw(key), SFSDataConvert.ToInt); }
        public long[] GetLongArray(string key) { return SFSDataConvert.ToArray(Raw(key), SFSDataConvert.ToLong); }
        public float[] GetFloatArray(string key) { return SFSDataConvert.ToArray(Raw(key), SFSDataConvert.ToFloat); }
        public bool[] GetBoolArray(string key) { return SFSDataConvert.ToArray(Raw(key), SFSDataConvert.ToBool); }
        public string[] GetUtfStringArray(string key) { return SFSDataConvert.ToArray(Raw(key), SFSDataConvert.ToStr); }
        public ISFSObject GetSFSObject(string key) { return SFSDataConvert.ToSFSObject(Raw(key)); }
        public ISFSArray GetSFSArray(string key) { return SFSDataConvert.ToSFSArray(Raw(key)); }
    }
}

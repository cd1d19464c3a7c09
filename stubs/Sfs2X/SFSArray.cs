// Stand-in for the game-server client library (Sfs2X): typed data containers (ordered array).
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace Sfs2X.Entities.Data
{
    /// <summary>
    /// Ordered container. Values are stored as their .NET types; Get*(index) converts like
    /// SFSObject does, and a null element reads as the type's default. An index outside the array
    /// throws ArgumentOutOfRangeException.
    /// </summary>
    public class SFSArray : ISFSArray
    {
        /// <summary>
        /// Elements are kept as bare .NET values, while the real SFSArray wraps each one in an
        /// SFSDataWrapper that records its declared type. Here, for example, AddText and
        /// AddUtfString store the same string, and no reader can tell them apart later.
        /// </summary>
        readonly List<object> data = new List<object>();

        public SFSArray() { }

        public static SFSArray NewInstance() { return new SFSArray(); }

        /// <summary>Parses a JSON array into nested SFSObject / SFSArray values.</summary>
        public static SFSArray NewFromJsonData(string json)
        {
            JToken token = SFSDataConvert.ParseToken(json);
            if (token.Type != JTokenType.Array)
                throw new ArgumentException("JSON data is not an array: " + token.Type);
            return (SFSArray)SFSDataConvert.FromToken(token);
        }

        internal void AddRaw(object value) { data.Add(value); }

        public IEnumerator GetEnumerator() { return data.GetEnumerator(); }

        public int Size() { return data.Count; }
        public int Count { get { return data.Count; } }
        public bool IsNull(int index) { return data[index] == null; }
        public object GetElementAt(int index) { return data[index]; }

        /// <summary>True when an element equals obj; numbers and enum values compare by value, so
        /// an enum member matches the int stored for it.</summary>
        public bool Contains(object obj)
        {
            foreach (object item in data)
            {
                if (Equals(item, obj)) return true;
                if (SFSDataConvert.IsNumeric(item) && SFSDataConvert.IsNumeric(obj)
                    && SFSDataConvert.ToDouble(SFSDataConvert.Number(item)) == SFSDataConvert.ToDouble(SFSDataConvert.Number(obj)))
                    return true;
            }
            return false;
        }
        public string ToJson() { return SFSDataConvert.ToJson(this); }
        public override string ToString() { return ToJson(); }

        public void AddNull() { data.Add(null); }
        public void AddInt(int val) { data.Add(val); }
        public void AddLong(long val) { data.Add(val); }
        public void AddFloat(float val) { data.Add(val); }
        public void AddDouble(double val) { data.Add(val); }
        public void AddBool(bool val) { data.Add(val); }
        public void AddByte(byte val) { data.Add(val); }
        public void AddShort(short val) { data.Add(val); }
        public void AddUtfString(string val) { data.Add(val); }
        public void AddText(string val) { data.Add(val); }
        public void AddIntArray(int[] val) { data.Add(val); }
        public void AddLongArray(long[] val) { data.Add(val); }
        public void AddFloatArray(float[] val) { data.Add(val); }
        public void AddBoolArray(bool[] val) { data.Add(val); }
        public void AddUtfStringArray(string[] val) { data.Add(val); }
        public void AddSFSObject(ISFSObject val) { data.Add(val); }
        public void AddSFSArray(ISFSArray val) { data.Add(val); }

        public int GetInt(int index) { return SFSDataConvert.ToInt(data[index]); }
        public long GetLong(int index) { return SFSDataConvert.ToLong(data[index]); }
        public float GetFloat(int index) { return SFSDataConvert.ToFloat(data[index]); }
        public double GetDouble(int index) { return SFSDataConvert.ToDouble(data[index]); }
        public bool GetBool(int index) { return SFSDataConvert.ToBool(data[index]); }
        public byte GetByte(int index) { return SFSDataConvert.ToByte(data[index]); }
        public short GetShort(int index) { return SFSDataConvert.ToShort(data[index]); }
        public string GetUtfString(int index) { return SFSDataConvert.ToStr(data[index]); }
        public string GetText(int index) { return SFSDataConvert.ToStr(data[index]); }
        public int[] GetIntArray(int index) { return SFSDataConvert.ToArray(data[index], SFSDataConvert.ToInt); }
        public long[] GetLongArray(int index) { return SFSDataConvert.ToArray(data[index], SFSDataConvert.ToLong); }
        public float[] GetFloatArray(int index) { return SFSDataConvert.ToArray(data[index], SFSDataConvert.ToFloat); }
        public bool[] GetBoolArray(int index) { return SFSDataConvert.ToArray(data[index], SFSDataConvert.ToBool); }
        public string[] GetUtfStringArray(int index) { return SFSDataConvert.ToArray(data[index], SFSDataConvert.ToStr); }
        public ISFSObject GetSFSObject(int index) { return SFSDataConvert.ToSFSObject(data[index]); }
        public ISFSArray GetSFSArray(int index) { return SFSDataConvert.ToSFSArray(data[index]); }
    }
}

// Stand-in for the game-server client library (Sfs2X): interfaces of the typed data containers.
using System.Collections;

namespace Sfs2X.Entities.Data
{
    /// <summary>Keyed container of typed values. A missing (or null) key reads as the type's default.</summary>
    public interface ISFSObject
    {
        bool ContainsKey(string key);
        bool IsNull(string key);
        void RemoveElement(string key);
        string[] GetKeys();
        int Size();
        string ToJson();

        void PutNull(string key);
        void PutInt(string key, int val);
        void PutLong(string key, long val);
        void PutFloat(string key, float val);
        void PutDouble(string key, double val);
        void PutBool(string key, bool val);
        void PutByte(string key, byte val);
        void PutShort(string key, short val);
        void PutUtfString(string key, string val);
        void PutText(string key, string val);
        void PutIntArray(string key, int[] val);
        void PutLongArray(string key, long[] val);
        void PutFloatArray(string key, float[] val);
        void PutBoolArray(string key, bool[] val);
        /// <summary>
        /// This stub declares no short, double or byte array members, which the library's
        /// ISFSObject and ISFSArray both have.
        /// </summary>
        void PutUtfStringArray(string key, string[] val);
        void PutSFSObject(string key, ISFSObject val);
        void PutSFSArray(string key, ISFSArray val);

        int GetInt(string key);
        long GetLong(string key);
        float GetFloat(string key);
        double GetDouble(string key);
        bool GetBool(string key);
        byte GetByte(string key);
        short GetShort(string key);
        string GetUtfString(string key);
        string GetText(string key);
        int[] GetIntArray(string key);
        long[] GetLongArray(string key);
        float[] GetFloatArray(string key);
        bool[] GetBoolArray(string key);
        string[] GetUtfStringArray(string key);
        ISFSObject GetSFSObject(string key);
        ISFSArray GetSFSArray(string key);
    }

    /// <summary>Ordered list of typed values. Enumerating it yields the stored values.</summary>
    public interface ISFSArray : IEnumerable
    {
        int Size();
        int Count { get; }
        bool IsNull(int index);
        object GetElementAt(int index);
        bool Contains(object obj);
        string ToJson();

        void AddNull();
        void AddInt(int val);
        void AddLong(long val);
        void AddFloat(float val);
        void AddDouble(double val);
        void AddBool(bool val);
        void AddByte(byte val);
        void AddShort(short val);
        void AddUtfString(string val);
        void AddText(string val);
        void AddIntArray(int[] val);
        void AddLongArray(long[] val);
        void AddFloatArray(float[] val);
        void AddBoolArray(bool[] val);
        void AddUtfStringArray(string[] val);
        void AddSFSObject(ISFSObject val);
        void AddSFSArray(ISFSArray val);

        int GetInt(int index);
        long GetLong(int index);
        float GetFloat(int index);
        double GetDouble(int index);
        bool GetBool(int index);
        byte GetByte(int index);
        short GetShort(int index);
        string GetUtfString(int index);
        string GetText(int index);
        int[] GetIntArray(int index);
        long[] GetLongArray(int index);
        float[] GetFloatArray(int index);
        bool[] GetBoolArray(int index);
        string[] GetUtfStringArray(int index);
        ISFSObject GetSFSObject(int index);
        ISFSArray GetSFSArray(int index);
    }
}

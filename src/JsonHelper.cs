using System;
using UnityEngine;

/// <summary>
/// JsonUtility reads only objects; a JSON array is read by wrapping it in one.
/// </summary>
public class JsonHelper
{
    public static T[] GetJsonArray<T>(string json)
    {
        Wrapper<T> wrapper = JsonUtility.FromJson<Wrapper<T>>("{\"array\":" + json + "}");
        return wrapper.array;
    }

    [Serializable]
    private class Wrapper<T>
    {
        public T[] array;
    }
}

/*
 * Thin wrapper over Unity's JsonUtility that parses a JSON string into a new T.
 */
using UnityEngine;

public class WSHelper
{
    public static T GetData<T>(string jsonData)
    {
        return JsonUtility.FromJson<T>(jsonData);
    }
}

using UnityEngine;

/// <summary>
/// The game's log, written to the engine's log.
/// </summary>
public static class MyDebug
{
    public static void Log(object message)
    {
        Debug.Log(message);
    }

    public static void LogError(object message)
    {
        Debug.LogError(message);
    }
}

using System.Collections.Generic;
using UnityEngine.Events;

/// <summary>
/// Events inside the client. Game events (EventName) tell the screens that shared data changed;
/// custom events, named by command code, carry a player's action and its payload to the local
/// battle. Broadcast calls, at once and in the order they were added, the handlers added at the
/// time it starts; a handler added twice is called twice, and each remove takes away one.
/// </summary>
public static class EventManager
{
    static readonly Dictionary<EventName, List<UnityAction>> handlers = new Dictionary<EventName, List<UnityAction>>();
    static readonly Dictionary<string, List<UnityAction<int, object>>> customHandlers = new Dictionary<string, List<UnityAction<int, object>>>();

    public static void AddHandler(EventName eventName, UnityAction handler)
    {
        if (!handlers.ContainsKey(eventName))
        {
            handlers.Add(eventName, new List<UnityAction>());
        }
        handlers[eventName].Add(handler);
    }

    public static void RemoveHandler(EventName eventName, UnityAction handler)
    {
        if (handlers.ContainsKey(eventName))
        {
            handlers[eventName].Remove(handler);
        }
    }

    public static void Broadcast(EventName eventName)
    {
        if (!handlers.ContainsKey(eventName))
        {
            return;
        }
        foreach (UnityAction handler in handlers[eventName].ToArray())
        {
            handler();
        }
    }

    public static void AddCustomHandler(string eventName, UnityAction<int, object> handler)
    {
        if (!customHandlers.ContainsKey(eventName))
        {
            customHandlers.Add(eventName, new List<UnityAction<int, object>>());
        }
        customHandlers[eventName].Add(handler);
    }

    public static void RemoveCustomHandler(string eventName, UnityAction<int, object> handler)
    {
        if (customHandlers.ContainsKey(eventName))
        {
            customHandlers[eventName].Remove(handler);
        }
    }

    /// <summary>
    /// Hands the player id and the payload (null when the action has none) to each handler of
    /// the event.
    /// </summary>
    public static void Broadcast(string eventName, int playerId, object data)
    {
        if (!customHandlers.ContainsKey(eventName))
        {
            return;
        }
        foreach (UnityAction<int, object> handler in customHandlers[eventName].ToArray())
        {
            handler(playerId, data);
        }
    }
}

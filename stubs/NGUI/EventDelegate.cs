// Stand-in for the UI kit (NGUI): the callback lists that buttons, toggles, inputs and tweens run.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds one plain callback, with static helpers that set, add without duplicates, remove and run
/// lists of these, dropping one-shot entries as they run; unlike NGUI, it cannot be built from a
/// target object and method name and takes no parameters.
/// </summary>
public class EventDelegate
{
    public delegate void Callback();

    Callback mCallback;
    public bool oneShot;

    public EventDelegate() { }
    public EventDelegate(Callback call) { mCallback = call; }

    /// <summary>
    /// Only a set callback counts here, whereas NGUI also counts a target with a method name.
    /// </summary>
    public bool isValid { get { return mCallback != null; } }
    public bool Execute()
    {
        if (mCallback == null) return false;
        mCallback();
        return true;
    }

    public override bool Equals(object obj)
    {
        if (obj is Callback) return mCallback != null && mCallback.Equals(obj);
        var other = obj as EventDelegate;
        return other != null && (ReferenceEquals(this, other) || (mCallback != null && mCallback.Equals(other.mCallback)));
    }
    public override int GetHashCode() { return mCallback == null ? 0 : mCallback.GetHashCode(); }
    public override string ToString() { return mCallback == null ? "[delegate]" : mCallback.Method.DeclaringType.Name + "/" + mCallback.Method.Name; }

    /// <summary>Runs each callback of the list in order; one that was taken out meanwhile is skipped, a one-shot one is taken out.</summary>
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        foreach (EventDelegate del in list.ToArray())
        {
            if (del == null || !list.Exists(d => ReferenceEquals(d, del))) continue;
            if (del.oneShot) list.Remove(del);
            try { del.Execute(); }
            catch (Exception e) { Debug.LogException(e); }
        }
    }

    /// <summary>Replaces the list's content with this callback.</summary>
    public static EventDelegate Set(List<EventDelegate> list, Callback callback)
    {
        if (list == null) return null;
        var del = new EventDelegate(callback);
        list.Clear();
        list.Add(del);
        return del;
    }
    public static void Set(List<EventDelegate> list, EventDelegate del)
    {
        if (list == null) return;
        list.Clear();
        list.Add(del);
    }

    /// <summary>Appends the callback unless the same one is already there.</summary>
    public static EventDelegate Add(List<EventDelegate> list, Callback callback) { return Add(list, callback, false); }
    public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
    {
        if (list == null) return null;
        EventDelegate found = list.Find(d => d != null && d.Equals(callback));
        if (found != null) return found;
        var del = new EventDelegate(callback) { oneShot = oneShot };
        list.Add(del);
        return del;
    }
    public static void Add(List<EventDelegate> list, EventDelegate ev) { Add(list, ev, ev != null && ev.oneShot); }
    public static void Add(List<EventDelegate> list, EventDelegate ev, bool oneShot)
    {
        if (list == null || ev == null || list.Exists(d => d != null && d.Equals(ev))) return;
        ev.oneShot = oneShot;
        list.Add(ev);
    }

    public static bool Remove(List<EventDelegate> list, Callback callback)
    {
        if (list == null) return false;
        return list.RemoveAll(d => d != null && d.Equals(callback)) > 0;
    }
    public static bool Remove(List<EventDelegate> list, EventDelegate ev)
    {
        if (list == null) return false;
        return list.RemoveAll(d => d != null && d.Equals(ev)) > 0;
    }
}

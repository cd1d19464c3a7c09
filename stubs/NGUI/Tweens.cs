// Stand-in for the UI kit (NGUI): tweens that move a value from `from` to `to` over frames, driven by
// their own Update, and UIPlayTween that plays a group of them.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Method { Linear, EaseIn, EaseOut, EaseInOut }
    public enum Style { Once, Loop, PingPong }

    /// <summary>The tween whose onFinished list is running.</summary>
    public static UITweener current;

    public Method method = Method.Linear;
    public Style style = Style.Once;
    public float delay;
    public float duration = 1f;
    /// <summary>Runs on real time (unscaled), as menus do while the game is paused.</summary>
    public bool ignoreTimeScale = true;
    /// <summary>UIPlayTween plays the tweens of its group only.</summary>
    public int tweenGroup;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    [SerializeField] float mFactor;
    [SerializeField] float mDirection = 1f;
    [NonSerialized] bool mStarted;
    [NonSerialized] float mStartTime;

    float amountPerDelta { get { return (duration > 0 ? 1f / duration : 1000f) * mDirection; } }

    void Update()
    {
        float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        float time = ignoreTimeScale ? Time.unscaledTime : Time.time;
        if (!mStarted)
        {
            delta = 0;
            mStarted = true;
            mStartTime = time + delay;
        }
        if (time < mStartTime) return;
        mFactor += amountPerDelta * delta;
        if (style == Style.Loop)
        {
            if (mFactor > 1f || mFactor < 0f) mFactor -= Mathf.Floor(mFactor);
        }
        else if (style == Style.PingPong)
        {
            if (mFactor > 1f) { mFactor = 1f - (mFactor - Mathf.Floor(mFactor)); mDirection = -mDirection; }
            else if (mFactor < 0f) { mFactor = -mFactor; mFactor -= Mathf.Floor(mFactor); mDirection = -mDirection; }
        }
        if (style == Style.Once && (mFactor >= 1f && mDirection > 0 || mFactor <= 0f && mDirection < 0))
        {
            mFactor = Mathf.Clamp01(mFactor);
            Sample(mFactor, true);
            enabled = false;
            UITweener before = current;
            current = this;
            try { EventDelegate.Execute(onFinished); }
            finally { current = before; }
        }
        else Sample(mFactor, false);
    }

    /// <summary>Sets the value for that point of the tween, eased by the method.</summary>
    public void Sample(float factor, bool isFinished)
    {
        float f = Mathf.Clamp01(factor);
        switch (method)
        {
            case Method.EaseIn: f = 1f - Mathf.Cos(f * Mathf.PI / 2f); break;
            case Method.EaseOut: f = Mathf.Sin(f * Mathf.PI / 2f); break;
            case Method.EaseInOut: f = (1f - Mathf.Cos(f * Mathf.PI)) / 2f; break;
        }
        OnUpdate(f, isFinished);
    }

    protected abstract void OnUpdate(float factor, bool isFinished);

    /// <summary>Plays on from where it is, towards `to` (forward) or `from`; it ends at the end (Once).</summary>
    public void Play(bool forward)
    {
        mDirection = forward ? 1f : -1f;
        enabled = true;
    }
    public void PlayForward() { Play(true); }

    /// <summary>Back to the start of its direction (from, or to when reversed), the delay to come again.</summary>
    public void ResetToBeginning()
    {
        mStarted = false;
        mFactor = mDirection < 0 ? 1f : 0f;
        Sample(mFactor, false);
    }
}

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    /// <summary>The alpha of the widget or panel on this object.</summary>
    public float value
    {
        get { UIRect r = GetComponent<UIRect>(); return r != null ? r.alpha : 1f; }
        set { UIRect r = GetComponent<UIRect>(); if (r != null) r.alpha = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished) { value = Mathf.Lerp(from, to, factor); }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;
    public bool worldSpace;

    public Vector3 value
    {
        get { return worldSpace ? transform.position : transform.localPosition; }
        set { if (worldSpace) transform.position = value; else transform.localPosition = value; }
    }

    /// <summary>Unset ends (both zero) start at the current position, so a fresh tween does not jump.</summary>
    void Awake()
    {
        if (from == Vector3.zero && to == Vector3.zero) from = to = value;
    }

    protected override void OnUpdate(float factor, bool isFinished) { value = Vector3.LerpUnclamped(from, to, factor); }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    public Vector3 value { get { return transform.localScale; } set { transform.localScale = value; } }

    protected override void OnUpdate(float factor, bool isFinished) { value = Vector3.LerpUnclamped(from, to, factor); }
}

public class TweenColor : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;

    /// <summary>The color of the widget on this object.</summary>
    public Color value
    {
        get { UIWidget w = GetComponent<UIWidget>(); return w != null ? w.color : Color.white; }
        set { UIWidget w = GetComponent<UIWidget>(); if (w != null) w.color = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished) { value = Color.Lerp(from, to, factor); }
}

/// <summary>Plays the tweens of one group on its object (and below it), and runs onFinished when they have all ended.</summary>
public class UIPlayTween : MonoBehaviour
{
    /// <summary>The player whose onFinished list is running.</summary>
    public static UIPlayTween current;

    public int tweenGroup;
    public bool includeChildren = true;
    /// <summary>Start each tween from its beginning instead of from where it is.</summary>
    public bool resetOnPlay;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    [NonSerialized] List<UITweener> playing;

    /// <summary>With no tween to play, onFinished runs at once.</summary>
    public void Play(bool forward)
    {
        UITweener[] tweens = includeChildren ? GetComponentsInChildren<UITweener>(true) : GetComponents<UITweener>();
        playing = new List<UITweener>();
        foreach (UITweener tw in tweens)
        {
            if (tw.tweenGroup != tweenGroup) continue;
            tw.Play(forward);
            if (resetOnPlay) tw.ResetToBeginning();
            if (tw.gameObject.activeInHierarchy) playing.Add(tw);
        }
        if (playing.Count == 0) Finish();
    }

    void Update()
    {
        if (playing != null && playing.TrueForAll(t => t == null || !t.enabled)) Finish();
    }

    void Finish()
    {
        playing = null;
        UIPlayTween before = current;
        current = this;
        try { EventDelegate.Execute(onFinished); }
        finally { current = before; }
    }
}

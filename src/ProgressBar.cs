/*
 * Animates a sprite-based bar. Callers set a target fraction, Update moves the fill's x scale
 * toward it at a fixed rate, and an optional one-shot callback runs once the target is reached.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class ProgressBar : MonoBehaviour
{
    public Sprite BackgroundSprite;
    public Sprite FillSprite;
    public Transform CurrentProgress;
    public bool InvisibleWhenFilled;
    public float TargetPercent;
    public float CurrPercent;

    private Action _reachTargetAction;
    /// <summary>
    /// Fraction moved per second, so going from 0 to 1 takes half a second.
    /// </summary>
    private float Damping = 2f;

    void Awake()
    {
        GetComponent<SpriteRenderer>().sprite = BackgroundSprite;
        CurrentProgress.GetComponent<SpriteRenderer>().sprite = FillSprite;

        Vector3 startPos = transform.position;
        // Moves the fill to the left edge of the background, half its width left of centre.
        startPos.x -= GetComponent<SpriteRenderer>().sprite.bounds.size.x / 2f;
        CurrentProgress.position = startPos;

        // This call is not forced, so a serialized CurrPercent above zero animates down to empty.
        SetCurrentProgress(0f, false, null);
    }

    public void SetCurrentProgress(float percent, bool isForceSet = false, Action reachTargetAction = null)
    {
        // A new call replaces any callback still waiting. Negative targets are clamped to 0, while
        // values above 1 are kept and stretch the fill past full.
        _reachTargetAction = reachTargetAction;
        TargetPercent = percent < 0f ? 0f : percent;

        if (isForceSet)
        {
            CurrPercent = TargetPercent;
            CurrentProgress.localScale = new Vector3(CurrPercent, 1f, 1f);
        }

        // Visibility follows the target, not the animated value, so the bar vanishes as soon as a
        // full target is set.
        if (InvisibleWhenFilled)
        {
            GetComponent<SpriteRenderer>().color = TargetPercent >= 1f ? Color.clear : Color.white;
            CurrentProgress.GetComponent<SpriteRenderer>().color = TargetPercent >= 1f ? Color.clear : Color.white;
        }
    }

    public void FadeTo(float duration, float fadeTarget = 0)
    {
        GetComponent<SpriteRenderer>().DOFade(fadeTarget, duration);
        CurrentProgress.GetComponent<SpriteRenderer>().DOFade(fadeTarget, duration);
    }

    void Update()
    {
        if (CurrPercent != TargetPercent)
        {
            CurrPercent = Mathf.MoveTowards(CurrPercent, TargetPercent, Time.deltaTime * Damping);
            CurrentProgress.localScale = new Vector3(CurrPercent, 1f, 1f);
        }
        else if (_reachTargetAction != null)
        {
            // Cleared before invoking, so the callback runs once and may set a new callback of its
            // own.
            Action action = _reachTargetAction;
            _reachTargetAction = null;
            action();
        }
    }
}

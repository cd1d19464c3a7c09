// Stand-in for the tween library (DOTween): the chainable settings, the control calls on a tween and the shortcuts on engine objects.
using System;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>Settings return the tween itself so chains keep its type. Loops and delay of a tween already in a sequence are fixed.</summary>
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { if (t != null) t.ease = ease; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            if (t != null && t.parent == null) t.loops = loops == 0 ? 1 : loops < 0 ? -1 : loops;
            return t;
        }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            if (t != null && t.parent == null) t.loopType = loopType;
            return t.SetLoops(loops);
        }
        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (t != null && t.parent == null) t.delay = Math.Max(0, delay);
            return t;
        }
        public static T SetId<T>(this T t, object id) where T : Tween { if (t != null) t.id = id; return t; }
        public static T SetTarget<T>(this T t, object target) where T : Tween { if (t != null) t.target = target; return t; }
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween { if (t != null) t.autoKill = autoKillOnCompletion; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { if (t != null) t.isIndependentUpdate = isIndependentUpdate; return t; }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onComplete = action; return t; }
        public static T OnKill<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onKill = action; return t; }
        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onStart = action; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onUpdate = action; return t; }
        public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onStepComplete = action; return t; }
        public static T OnRewind<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onRewind = action; return t; }

        /// <summary>Adds the tween at the end of the sequence.</summary>
        public static Sequence Append(this Sequence s, Tween t) { s.AddTween(s.duration, t, false); return s; }
        /// <summary>Adds the tween at the start time of the last appended or inserted one, so both run together.</summary>
        public static Sequence Join(this Sequence s, Tween t) { s.AddTween(s.LastStart, t, true); return s; }
        public static Sequence Insert(this Sequence s, float atPosition, Tween t) { s.AddTween(Math.Max(0, atPosition), t, false); return s; }
        public static Sequence AppendInterval(this Sequence s, float interval) { s.AddInterval(interval); return s; }
        public static Sequence AppendCallback(this Sequence s, TweenCallback callback) { s.AddCallback(s.duration, callback); return s; }
    }

    public static class TweenExtensions
    {
        public static T Play<T>(this T t) where T : Tween { if (t != null) t.Resume(); return t; }
        public static T Pause<T>(this T t) where T : Tween { if (t != null) t.Halt(); return t; }
        public static void PlayForward(this Tween t) { if (t != null) t.Forwards(); }
        public static void PlayBackwards(this Tween t) { if (t != null) t.Backwards(); }
        public static void Restart(this Tween t, bool includeDelay = true) { if (t != null) t.RestartNow(includeDelay); }
        public static void Rewind(this Tween t) { if (t != null) t.RewindNow(); }
        /// <summary>Jumps to the end (OnComplete runs unless withCallbacks is false), then the tween is killed if it auto-kills.</summary>
        public static void Complete(this Tween t, bool withCallbacks = true) { if (t != null) t.CompleteNow(withCallbacks); }
        /// <summary>Stops the tween for good; with complete it first jumps to the end, running OnComplete.</summary>
        public static void Kill(this Tween t, bool complete = false) { if (t != null) t.KillNow(complete); }

        public static bool IsComplete(this Tween t) { return t != null && t.atEnd; }
        public static float Duration(this Tween t, bool includeLoops = true) { return t == null ? 0 : includeLoops ? t.FullDuration : t.duration; }
        public static float Elapsed(this Tween t, bool includeLoops = true)
        {
            if (t == null) return 0;
            return includeLoops || t.duration <= 0 ? t.position : t.position - (float)Math.Floor(t.position / t.duration) * t.duration;
        }
    }

    /// <summary>Tweens on engine objects; the object is the tween's target, so DOKill and the by-target calls find it, and it dies with the object.</summary>
    public static class ShortcutExtensions
    {
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Vector(() => target.position, v => target.position = v, endValue, duration, snapping, target);
        }
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Vector(() => target.localPosition, v => target.localPosition = v, endValue, duration, snapping, target);
        }
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Vector(() => target.localScale, v => target.localScale = v, endValue, duration, false, target);
        }
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(Vector3.one * endValue, duration);
        }
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScaleX(this Transform target, float endValue, float duration)
        {
            var t = DOTween.Make<Vector3, VectorOptions>(() => target.localScale,
                v => { Vector3 s = target.localScale; s.x = v.x; target.localScale = s; },
                new Vector3(endValue, 0, 0), duration, (a, b, f) => new Vector3(a.x + (b.x - a.x) * f, a.y, a.z), target);
            t.plugOptions.axisConstraint = AxisConstraint.X;
            return t;
        }

        /// <summary>Fast turns each axis the short way to the end angles; FastBeyond360 turns through the angles as given (270 is three quarter turns).</summary>
        public static TweenerCore<Quaternion, Vector3, QuaternionOptions> DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            var t = new TweenerCore<Quaternion, Vector3, QuaternionOptions>
            {
                getter = () => target.rotation,
                setter = q => target.rotation = q,
                endValue = endValue,
                target = target,
                evaluate = (start, end, f) =>
                {
                    Vector3 s = start.eulerAngles;
                    if (mode == RotateMode.Fast) end = new Vector3(s.x + Turn(s.x, end.x), s.y + Turn(s.y, end.y), s.z + Turn(s.z, end.z));
                    return Quaternion.Euler(Vector3.LerpUnclamped(s, end, f));
                }
            };
            t.plugOptions.rotateMode = mode;
            t.duration = Math.Max(0, duration);
            return TweenManager.Add(t);
        }

        /// <summary>Moves to endValue while hopping numJumps times, jumpPower high above the straight path.</summary>
        public static Sequence DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            int jumps = Math.Max(1, numJumps);
            var move = Vector(() => target.position, v => target.position = v, endValue, duration, snapping, target);
            move.evaluate = (a, b, f) =>
            {
                float x = f * jumps, h = x - (float)Math.Floor(x);
                if (f >= 1) h = 0;
                return Snap(Vector3.LerpUnclamped(a, b, f) + Vector3.up * (jumpPower * 4 * h * (1 - h)), snapping);
            };
            move.ease = Ease.Linear;
            Sequence s = DOTween.Sequence().Append(move);
            s.target = target;
            return s;
        }

        /// <summary>Swings the scale by punch and back, vibrato half-swings dying out; elasticity scales the swings past the start.</summary>
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
        {
            int swings = Math.Max(1, vibrato);
            float back = Mathf.Clamp01(elasticity);
            var t = Vector(() => target.localScale, v => target.localScale = v, punch, duration, false, target);
            t.evaluate = (a, p, f) =>
            {
                float w = (float)Math.Sin(Math.PI * swings * f);
                if (w < 0) w *= back;
                return a + p * (w * (1 - f));
            };
            return t;
        }

        public static Tweener DOShakeScale(this Transform target, float duration, float strength = 1, int vibrato = 10, float randomness = 90, bool fadeOut = true)
        {
            return target.DOShakeScale(duration, Vector3.one * strength, vibrato, randomness, fadeOut);
        }
        /// <summary>Jitters the scale through random offsets (about vibrato a second) within strength, back to the start at the end.</summary>
        public static Tweener DOShakeScale(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90, bool fadeOut = true)
        {
            int n = Math.Max(2, (int)Math.Ceiling(Math.Max(1, vibrato) * duration));
            var offsets = new Vector3[n + 1];
            for (int i = 1; i < n; i++)
            {
                float fade = fadeOut ? 1 - (float)i / n : 1;
                offsets[i] = new Vector3(strength.x * UnityEngine.Random.Range(-1f, 1f), strength.y * UnityEngine.Random.Range(-1f, 1f),
                    strength.z * UnityEngine.Random.Range(-1f, 1f)) * fade;
            }
            var t = Vector(() => target.localScale, v => target.localScale = v, strength, duration, false, target);
            t.evaluate = (a, s, f) =>
            {
                float x = Mathf.Clamp01(f) * n;
                int i = Math.Min(n - 1, (int)x);
                return a + Vector3.LerpUnclamped(offsets[i], offsets[i + 1], x - i);
            };
            return t;
        }

        public static TweenerCore<Color, Color, ColorOptions> DOColor(this SpriteRenderer target, Color endValue, float duration)
        {
            return DOTween.Make<Color, ColorOptions>(() => target.color, c => target.color = c, endValue, duration, DOTween.LerpColor, target);
        }
        /// <summary>Tweens only the alpha of the colour.</summary>
        public static TweenerCore<Color, Color, ColorOptions> DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            var t = DOTween.Make<Color, ColorOptions>(() => target.color, c => { Color k = target.color; k.a = c.a; target.color = k; },
                new Color(0, 0, 0, endValue), duration, (a, b, f) => new Color(a.r, a.g, a.b, a.a + (b.a - a.a) * f), target);
            t.plugOptions.alphaOnly = true;
            return t;
        }

        /// <summary>Kills the tweens whose target is this object; complete first jumps them to their end. Returns how many.</summary>
        public static int DOKill(this Component target, bool complete = false) { return DOTween.Kill(target, complete); }

        static TweenerCore<Vector3, Vector3, VectorOptions> Vector(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue,
            float duration, bool snapping, object target)
        {
            var t = DOTween.Make<Vector3, VectorOptions>(getter, setter, endValue, duration,
                (a, b, f) => Snap(Vector3.LerpUnclamped(a, b, f), snapping), target);
            t.plugOptions.snapping = snapping;
            return t;
        }

        static Vector3 Snap(Vector3 v, bool snapping)
        {
            return snapping ? new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z)) : v;
        }

        // The signed shortest turn from angle a to angle b, in degrees.
        static float Turn(float a, float b)
        {
            float d = (b - a) % 360;
            if (d > 180) d -= 360;
            if (d < -180) d += 360;
            return d;
        }
    }
}

// Stand-in for the tween library (DOTween): the static entry points, the enums, the delegates and the manager that moves tweens each frame.
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate void TweenCallback<in T>(T value);

    /// <summary>
    /// Lacks DOTween's Flash, InFlash, OutFlash and InOutFlash easings and its internal members;
    /// any ease value outside this list falls to the default branch of EaseCurve.Evaluate and runs
    /// linear.
    /// </summary>
    public enum Ease
    {
        Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic,
        InQuart, OutQuart, InOutQuart, InQuint, OutQuint, InOutQuint, InExpo, OutExpo, InOutExpo,
        InCirc, OutCirc, InOutCirc, InElastic, OutElastic, InOutElastic, InBack, OutBack, InOutBack,
        InBounce, OutBounce, InOutBounce
    }

    /// <summary>Incremental loops run as Restart here.</summary>
    public enum LoopType { Restart, Yoyo, Incremental }
    /// <summary>
    /// Lacks DOTween's WorldAxisAdd and LocalAxisAdd modes; only Fast and FastBeyond360 exist here.
    /// </summary>
    public enum RotateMode { Fast, FastBeyond360 }
    public enum AxisConstraint { None = 0, X = 2, Y = 4, Z = 8, W = 16 }

    public static class DOTween
    {
        public static Ease defaultEaseType = Ease.OutQuad;
        /// <summary>
        /// A bool in this stub, where DOTween's defaultAutoPlay is an AutoPlay enum that can choose
        /// autoplay for tweens and sequences apart; here every tween and sequence made through
        /// TweenManager.Add takes this one flag.
        /// </summary>
        public static bool defaultAutoPlay = true;

        public static Sequence Sequence() { return TweenManager.Add(new Sequence()); }

        public static TweenerCore<float, float, FloatOptions> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Make<float, FloatOptions>(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t, null);
        }
        public static TweenerCore<int, int, NoOptions> To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            return Make<int, NoOptions>(getter, setter, endValue, duration, (a, b, t) => (int)Math.Round(a + (b - a) * t), null);
        }
        public static TweenerCore<Vector2, Vector2, VectorOptions> To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
        {
            return Make<Vector2, VectorOptions>(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t, null);
        }
        public static TweenerCore<Vector3, Vector3, VectorOptions> To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return Make<Vector3, VectorOptions>(getter, setter, endValue, duration, Vector3.LerpUnclamped, null);
        }
        public static TweenerCore<Color, Color, ColorOptions> To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        {
            return Make<Color, ColorOptions>(getter, setter, endValue, duration, LerpColor, null);
        }
        /// <summary>A virtual tween: calls setter with values from startValue to endValue.</summary>
        public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration)
        {
            var t = Make<float, FloatOptions>(() => startValue, setter, endValue, duration, (a, b, f) => a + (b - a) * f, null);
            t.startValue = startValue;
            t.fixedStart = true;
            return t;
        }

        internal static TweenerCore<T, T, TOptions> Make<T, TOptions>(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration,
            Func<T, T, float, T> evaluate, object target) where TOptions : struct
        {
            var t = new TweenerCore<T, T, TOptions> { getter = getter, setter = setter, endValue = endValue, evaluate = evaluate, target = target };
            t.duration = Math.Max(0, duration);
            return TweenManager.Add(t);
        }

        internal static Color LerpColor(Color a, Color b, float t)
        {
            return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
        }

        // By id or target: each returns how many live top-level tweens it acted on.
        public static int Play(object targetOrId) { return Each(targetOrId, t => t.Resume()); }
        public static int PlayForward(object targetOrId) { return Each(targetOrId, t => t.Forwards()); }
        public static int PlayBackwards(object targetOrId) { return Each(targetOrId, t => t.Backwards()); }
        public static int Pause(object targetOrId) { return Each(targetOrId, t => t.Halt()); }
        public static int Restart(object targetOrId, bool includeDelay = true, float changeDelayTo = -1)
        {
            return Each(targetOrId, t =>
            {
                if (changeDelayTo >= 0) t.delay = changeDelayTo;
                t.RestartNow(includeDelay);
            });
        }
        public static int Rewind(object targetOrId) { return Each(targetOrId, t => t.RewindNow()); }
        public static int Complete(object targetOrId, bool withCallbacks = false) { return Each(targetOrId, t => t.CompleteNow(withCallbacks)); }
        public static int Kill(object targetOrId, bool complete = false) { return Each(targetOrId, t => t.KillNow(complete)); }

        static int Each(object targetOrId, Action<Tween> action)
        {
            int n = 0;
            foreach (Tween t in TweenManager.Find(targetOrId))
            {
                if (!t.active) continue;
                action(t);
                n++;
            }
            return n;
        }
    }

    /// <summary>
    /// Holds the live top-level tweens and moves them once a frame from the engine's ticker, by
    /// Time.deltaTime (or the unscaled time for SetUpdate(true)). A tween whose target (an engine
    /// object) is destroyed is killed without its callbacks.
    /// </summary>
    internal static class TweenManager
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static bool hooked;
        static int lastFrame;

        internal static T Add<T>(T t) where T : Tween
        {
            Hook();
            CheckReset();
            t.playing = DOTween.defaultAutoPlay;
            t.createdFrame = Time.frameCount;
            tweens.Add(t);
            return t;
        }

        /// <summary>Stands for every tween in a by-id call.</summary>
        internal static readonly object All = new object();

        internal static IEnumerable<Tween> Find(object targetOrId)
        {
            if (targetOrId == null) return new Tween[0];
            return tweens.Where(t => t.active && t.parent == null && (targetOrId == All || t.Matches(targetOrId))).ToArray();
        }

        static void Hook()
        {
            if (hooked) return;
            hooked = true;
            FrameLoop.AddTicker(Tick);
        }

        // The player was reset (its frame count went back): tweens from before belong to a gone scene.
        static void CheckReset()
        {
            if (Time.frameCount < lastFrame)
            {
                foreach (Tween t in tweens) t.active = false;
                tweens.Clear();
            }
            lastFrame = Time.frameCount;
        }

        static void Tick()
        {
            CheckReset();
            foreach (Tween t in tweens.ToArray())
            {
                // A tween made during this frame starts moving on the next one, so its time counts from when it was made.
                if (!t.active || t.parent != null || !t.playing || t.createdFrame == Time.frameCount) continue;
                if (t.TargetDestroyed()) { t.KillNow(false); continue; }
                float dt = (t.isIndependentUpdate ? Time.unscaledDeltaTime : Time.deltaTime) * t.timeScale;
                try { t.Step(dt); }
                catch (Exception e)
                {
                    Debug.LogWarning("DOTween: a tween was killed because it failed: " + e.Message);
                    t.KillNow(false);
                }
            }
            tweens.RemoveAll(t => !t.active || t.parent != null);
        }
    }

    /// <summary>The easing curves: f(0) = 0 and f(1) = 1.</summary>
    internal static class EaseCurve
    {
        const float Back = 1.70158f;

        internal static float Evaluate(Ease ease, float t)
        {
            if (ease == Ease.Unset) ease = DOTween.defaultEaseType;
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1 - (float)Math.Cos(t * Math.PI / 2);
                case Ease.OutSine: return (float)Math.Sin(t * Math.PI / 2);
                case Ease.InOutSine: return (float)(1 - Math.Cos(Math.PI * t)) / 2;
                case Ease.InQuad: return In(t, 2);
                case Ease.OutQuad: return Out(t, 2);
                case Ease.InOutQuad: return InOut(t, 2);
                case Ease.InCubic: return In(t, 3);
                case Ease.OutCubic: return Out(t, 3);
                case Ease.InOutCubic: return InOut(t, 3);
                case Ease.InQuart: return In(t, 4);
                case Ease.OutQuart: return Out(t, 4);
                case Ease.InOutQuart: return InOut(t, 4);
                case Ease.InQuint: return In(t, 5);
                case Ease.OutQuint: return Out(t, 5);
                case Ease.InOutQuint: return InOut(t, 5);
                case Ease.InExpo: return t <= 0 ? 0 : (float)Math.Pow(2, 10 * t - 10);
                case Ease.OutExpo: return t >= 1 ? 1 : 1 - (float)Math.Pow(2, -10 * t);
                case Ease.InOutExpo: return Mirror(t, x => x <= 0 ? 0 : (float)Math.Pow(2, 10 * x - 10));
                case Ease.InCirc: return InCirc(t);
                case Ease.OutCirc: return 1 - InCirc(1 - t);
                case Ease.InOutCirc: return Mirror(t, InCirc);
                case Ease.InBack: return InBack(t);
                case Ease.OutBack: return 1 - InBack(1 - t);
                case Ease.InOutBack: return Mirror(t, InBack);
                case Ease.InElastic: return InElastic(t);
                case Ease.OutElastic: return 1 - InElastic(1 - t);
                case Ease.InOutElastic: return Mirror(t, InElastic);
                case Ease.InBounce: return 1 - OutBounce(1 - t);
                case Ease.OutBounce: return OutBounce(t);
                case Ease.InOutBounce: return Mirror(t, x => 1 - OutBounce(1 - x));
                default: return t;
            }
        }

        static float In(float t, int p) { return (float)Math.Pow(t, p); }
        static float Out(float t, int p) { return 1 - (float)Math.Pow(1 - t, p); }
        static float InOut(float t, int p) { return Mirror(t, x => In(x, p)); }
        // An in-out curve from an in curve: the in curve on the first half, its mirror on the second.
        static float Mirror(float t, Func<float, float> inCurve)
        {
            return t < 0.5f ? inCurve(t * 2) / 2 : 1 - inCurve((1 - t) * 2) / 2;
        }
        static float InCirc(float t) { return 1 - (float)Math.Sqrt(Math.Max(0, 1 - t * t)); }
        static float InBack(float t) { return (Back + 1) * t * t * t - Back * t * t; }
        static float InElastic(float t)
        {
            if (t <= 0 || t >= 1) return t <= 0 ? 0 : 1;
            return -(float)(Math.Pow(2, 10 * t - 10) * Math.Sin((10 * t - 10.75) * 2 * Math.PI / 3));
        }
        static float OutBounce(float t)
        {
            const float n = 7.5625f, d = 2.75f;
            if (t < 1 / d) return n * t * t;
            if (t < 2 / d) { t -= 1.5f / d; return n * t * t + 0.75f; }
            if (t < 2.5f / d) { t -= 2.25f / d; return n * t * t + 0.9375f; }
            t -= 2.625f / d;
            return n * t * t + 0.984375f;
        }
    }
}

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    /// <summary>A tween of a value got and set through delegates; evaluate maps (start, end, eased fraction) to the value.</summary>
    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
        public T1 startValue;
        public T2 endValue;
        public TPlugOptions plugOptions;
        public DOGetter<T1> getter;
        public DOSetter<T1> setter;
        internal Func<T1, T2, float, T1> evaluate;
        internal bool fixedStart;

        internal override void Startup() { if (!fixedStart) startValue = getter(); }
        internal override void Apply(float eased) { setter(evaluate(startValue, endValue, eased)); }
    }
}

namespace DG.Tweening.Plugins.Options
{
    /// <summary>
    /// These option fields are only written by the shortcuts in this stub and never read back, so
    /// setting snapping, axisConstraint, alphaOnly or rotateMode on a made tween changes nothing,
    /// unlike DOTween, whose plugins apply them; float tweens from To are never rounded here.
    /// </summary>
    public struct NoOptions { }
    public struct FloatOptions { public bool snapping; }
    public struct VectorOptions { public AxisConstraint axisConstraint; public bool snapping; }
    public struct ColorOptions { public bool alphaOnly; }
    public struct QuaternionOptions { public RotateMode rotateMode; public AxisConstraint axisConstraint; }
}

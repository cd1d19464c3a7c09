// Stand-in for the tween library (DOTween): tweens, tweeners and sequences, and how they move through time.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// A tween runs for duration seconds per loop after its delay. position is the time spent in it
    /// (delay excluded, all loops counted); MoveTo moves it there, applying values and firing callbacks.
    /// </summary>
    public abstract class Tween
    {
        public object id;
        public object target;
        public float timeScale = 1f;
        public bool isBackwards;
        public TweenCallback onComplete, onKill, onStart, onUpdate, onStepComplete, onRewind;

        internal float duration, delay, delayElapsed, position;
        internal int loops = 1, loop, createdFrame;
        internal LoopType loopType = LoopType.Restart;
        internal Ease ease = Ease.Unset;
        internal bool autoKill = true, isIndependentUpdate;
        internal bool active = true, playing, started, atEnd;
        internal Sequence parent;

        internal float FullDuration { get { return loops < 0 ? float.PositiveInfinity : duration * loops; } }
        internal Tween Root { get { Tween t = this; while (t.parent != null) t = t.parent; return t; } }
        internal bool Alive { get { return Root.active; } }

        internal virtual void Startup() { }
        /// <summary>Shows loop k moved from u0 to u1 (times within the loop).</summary>
        internal abstract void ApplyLoop(int k, float u0, float u1, bool forward, bool callbacks);
        /// <summary>Loop k begins again after the previous one (atStart) or is entered backwards from its end.</summary>
        internal virtual void EnterLoop(int k, bool atStart) { }

        internal bool Matches(object targetOrId)
        {
            return ReferenceEquals(target, targetOrId) || (id != null && id.Equals(targetOrId));
        }

        internal virtual bool TargetDestroyed()
        {
            var o = target as UnityEngine.Object;
            return !ReferenceEquals(o, null) && o == null;
        }

        internal static void Fire(TweenCallback callback)
        {
            if (callback == null) return;
            try { callback(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        /// <summary>One frame for a top-level tween: the delay first, then forwards or backwards.</summary>
        internal void Step(float dt)
        {
            if (!isBackwards)
            {
                if (delayElapsed < delay)
                {
                    delayElapsed += dt;
                    if (delayElapsed < delay) return;
                    dt = delayElapsed - delay;
                    delayElapsed = delay;
                }
                MoveTo(position + dt, true, false);
                if (atEnd && active && playing)
                {
                    playing = false;
                    if (autoKill) KillNow(false);
                }
            }
            else
            {
                MoveTo(position - dt, true, true);
                if (position <= 0 && active && playing)
                {
                    playing = false;
                    Fire(onRewind);
                }
            }
        }

        internal void MoveTo(float to, bool callbacks, bool back)
        {
            float full = FullDuration;
            to = Math.Max(0, Math.Min(to, full));
            bool first = !started;
            if (first)
            {
                started = true;
                Startup();
                if (callbacks) Fire(onStart);
            }
            float from = position;
            if (back) { if (to < from || atEnd) Backward(from, to, callbacks); }
            else if (to > from || (to == full && !atEnd) || first) Forward(from, to, callbacks);
            if (callbacks && Alive) Fire(onUpdate);
        }

        // The walks go loop by loop with the loop index kept in `loop`, so loop ends are the same floats every time.
        void Forward(float from, float to, bool callbacks)
        {
            float d = duration;
            if (d <= 0)
            {
                ApplyLoop(0, 0, 0, true, callbacks);
                position = 0;
                Reached(callbacks);
                return;
            }
            int k = loop;
            while (Alive)
            {
                float loopStart = k * d, loopEnd = (k + 1) * d;
                float segEnd = Math.Min(to, loopEnd);
                ApplyLoop(k, from - loopStart, segEnd - loopStart, true, callbacks);
                position = segEnd;
                loop = k;
                if (segEnd < loopEnd || !Alive) return;
                if (callbacks) Fire(onStepComplete);
                if (loops > 0 && k + 1 >= loops) { Reached(callbacks); return; }
                loop = ++k;
                EnterLoop(k, true);
                from = loopEnd;
                if (to <= from) return;
                if (loops < 0 && k >= 2)
                {
                    // Endless loops: keep the time small, two loops at a time so yoyo keeps its phase.
                    to -= from - (k - 2) * d;
                    loop = k -= 2;
                    position = from = k * d;
                }
            }
        }

        void Backward(float from, float to, bool callbacks)
        {
            atEnd = false;
            float d = duration;
            if (d <= 0)
            {
                ApplyLoop(0, 0, 0, false, callbacks);
                position = 0;
                return;
            }
            int k = loop;
            while (Alive)
            {
                float loopStart = k * d;
                float segEnd = Math.Max(to, loopStart);
                ApplyLoop(k, from - loopStart, segEnd - loopStart, false, callbacks);
                position = segEnd;
                loop = k;
                if (segEnd > loopStart || k == 0) return;
                loop = --k;
                EnterLoop(k, false);
                from = loopStart;
                if (to >= from) return;
            }
        }

        void Reached(bool callbacks)
        {
            atEnd = true;
            if (callbacks) Fire(onComplete);
        }

        // What the extension methods and DOTween's by-id calls do; named apart from them, as the callers share this assembly.
        internal void Resume() { if (active && !(atEnd && !isBackwards)) playing = true; }
        internal void Halt() { playing = false; }
        internal void Forwards()
        {
            if (!active) return;
            isBackwards = false;
            if (!atEnd) playing = true;
        }
        internal void Backwards()
        {
            if (!active) return;
            isBackwards = true;
            if (position > 0 || atEnd) playing = true;
        }
        internal void RewindNow()
        {
            if (!active) return;
            // Rewinding moves back without callbacks and never fires onRewind, unlike DOTween,
            // which fires OnRewind when Rewind is called. Here onRewind fires only when playing
            // backwards reaches the start.
            if (started) MoveTo(0, false, true);
            delayElapsed = 0;
            playing = false;
        }
        internal void RestartNow(bool includeDelay)
        {
            if (!active) return;
            if (started) MoveTo(0, false, true);
            delayElapsed = includeDelay ? 0 : delay;
            isBackwards = false;
            playing = true;
        }
        internal void CompleteNow(bool withCallbacks)
        {
            if (!active || parent != null || loops < 0) return;
            if (!atEnd) MoveTo(FullDuration, withCallbacks, false);
            playing = false;
            if (active && autoKill) KillNow(false);
        }
        internal void KillNow(bool complete)
        {
            if (!active || parent != null) return;
            if (complete && !atEnd && loops >= 0) MoveTo(FullDuration, true, false);
            if (!active) return;
            active = false;
            playing = false;
            Fire(onKill);
        }
    }

    /// <summary>A tween of one value.</summary>
    public abstract class Tweener : Tween
    {
        internal abstract void Apply(float eased);

        internal override void ApplyLoop(int k, float u0, float u1, bool forward, bool callbacks)
        {
            float f = duration > 0 ? Math.Max(0, Math.Min(1, u1 / duration)) : (forward ? 1 : 0);
            if (loopType == LoopType.Yoyo && k % 2 == 1) f = 1 - f;
            Apply(EaseCurve.Evaluate(ease, f));
        }
    }

    /// <summary>
    /// Tweens, intervals and callbacks laid on a timeline. A nested tween starts (and reads its start
    /// value) when the sequence reaches it; a callback runs when the sequence passes its time going forward.
    /// </summary>
    public sealed class Sequence : Tween
    {
        class Item
        {
            public float start;
            public Tween tween;
            public TweenCallback callback;
            public bool done;
            public float Length { get { return tween == null ? 0 : tween.FullDuration; } }
        }

        const float Epsilon = 1e-5f;
        readonly List<Item> items = new List<Item>();
        float lastStart;

        internal Sequence() { ease = Ease.Linear; }

        internal void AddTween(float at, Tween t, bool isJoin)
        {
            if (t == null || t == this || !t.active || t.parent != null) return;
            if (!isJoin) lastStart = at;
            t.parent = this;
            t.playing = false;
            if (t.loops < 0) t.loops = 1;
            var item = new Item { start = at + t.delay, tween = t };
            Add(item);
        }

        internal void AddCallback(float at, TweenCallback callback)
        {
            if (callback != null) Add(new Item { start = at, callback = callback });
        }

        internal void AddInterval(float interval) { duration += Math.Max(0, interval); }
        internal float LastStart { get { return lastStart; } }

        void Add(Item item)
        {
            int i = items.Count;
            while (i > 0 && items[i - 1].start > item.start) i--;
            items.Insert(i, item);
            duration = Math.Max(duration, item.start + item.Length);
        }

        internal override bool TargetDestroyed()
        {
            if (base.TargetDestroyed()) return true;
            foreach (Item i in items)
                if (i.tween != null && i.tween.TargetDestroyed()) return true;
            return false;
        }

        internal override void ApplyLoop(int k, float u0, float u1, bool forward, bool callbacks)
        {
            float d = duration;
            bool reversed = loopType == LoopType.Yoyo && k % 2 == 1;
            float a = reversed ? d - u0 : u0, b = reversed ? d - u1 : u1;
            bool fwd = reversed ? !forward : forward;
            if (ease != Ease.Linear && d > 0)
            {
                a = Math.Max(0, Math.Min(d, EaseCurve.Evaluate(ease, a / d) * d));
                b = Math.Max(0, Math.Min(d, EaseCurve.Evaluate(ease, b / d) * d));
                if (b != a) fwd = b > a;
            }
            Move(b, fwd, callbacks);
        }

        internal override void EnterLoop(int k, bool atStart)
        {
            // A restarting loop puts every nested tween back to its start (or end when entered backwards), without callbacks.
            if (loopType == LoopType.Yoyo) return;
            if (atStart) Move(0, false, false);
            else Move(duration, true, false);
        }

        /// <summary>Brings every item to sequence time b: forwards in timeline order, backwards in reverse order.</summary>
        void Move(float b, bool forward, bool callbacks)
        {
            if (forward)
            {
                foreach (Item i in items.ToArray())
                {
                    if (i.done || b < i.start) continue;
                    if (i.callback != null)
                    {
                        i.done = true;
                        if (callbacks) Fire(i.callback);
                    }
                    else
                    {
                        float local = b - i.start >= i.Length - Epsilon ? i.Length : b - i.start;
                        i.tween.MoveTo(local, callbacks, false);
                        if (local >= i.Length) i.done = true;
                    }
                    if (!Alive) return;
                }
            }
            else
            {
                for (int n = items.Count - 1; n >= 0; n--)
                {
                    Item i = items[n];
                    if (i.callback != null) { if (b < i.start) i.done = false; continue; }
                    if (!i.tween.started || b - i.start >= i.Length - Epsilon) continue;
                    i.done = false;
                    i.tween.MoveTo(Math.Max(0, b - i.start), callbacks, true);
                    if (!Alive) return;
                }
            }
        }
    }
}

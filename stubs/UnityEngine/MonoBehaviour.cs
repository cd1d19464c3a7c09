// Stand-in for the engine (UnityEngine): scripts, coroutines and the yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, onEnableCalled;
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();


        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var co = new Coroutine(this, routine);
            coroutines.Add(co);
            co.Step(FrameLoop.Phase.Immediate);
            return co;
        }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            var m = FrameLoop.FindMethod(GetType(), methodName, value);
            return StartCoroutine((IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value }));
        }
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.Stop(); }
        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine co in coroutines.ToArray()) if (co.Runs(routine)) co.Stop();
        }
        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine co in coroutines.ToArray()) if (co.methodName == methodName) co.Stop();
        }
        public void StopAllCoroutines() { foreach (Coroutine co in coroutines.ToArray()) co.Stop(); }

        public void Invoke(string methodName, float time) { FrameLoop.AddInvoke(this, methodName, time, -1); }
        public void CancelInvoke() { FrameLoop.CancelInvoke(this, null); }
        public void CancelInvoke(string methodName) { FrameLoop.CancelInvoke(this, methodName); }
        public bool IsInvoking() { return FrameLoop.IsInvoking(this, null); }
        public bool IsInvoking(string methodName) { return FrameLoop.IsInvoking(this, methodName); }

    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float until;
        public WaitForSecondsRealtime(float seconds) { until = Time.realtimeSinceStartup + seconds; }
        public override bool keepWaiting { get { return Time.realtimeSinceStartup < until; } }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting { get { return !predicate(); } }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting { get { return predicate(); } }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        /// <summary>
        /// Progress is only ever 0 or 1 here, while Unity reports values in between as the
        /// operation runs.
        /// </summary>
        public float progress { get { return isDone ? 1 : 0; } }
    }

    /// <summary>
    /// A running coroutine: a stack of enumerators (a nested IEnumerator runs on top of its caller)
    /// and what the top one waits for.
    /// </summary>
    public sealed class Coroutine : YieldInstruction
    {
        readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal readonly string methodName;
        object waitFor;
        float resumeAt;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
            methodName = FrameLoop.MethodNameOf(routine);
        }

        internal bool Runs(IEnumerator routine) { return stack.Contains(routine); }

        internal void Stop()
        {
            done = true;
            owner.coroutines.Remove(this);
        }

        bool Ready(FrameLoop.Phase phase)
        {
            if (waitFor == null) return phase == FrameLoop.Phase.Update || phase == FrameLoop.Phase.Immediate;
            if (waitFor is WaitForSeconds) return phase == FrameLoop.Phase.Update && Time.time >= resumeAt;
            if (waitFor is WaitForEndOfFrame) return phase == FrameLoop.Phase.EndOfFrame;
            // A WaitForFixedUpdate resumes here in the same Update phase as a plain yield, while
            // Unity resumes it after the next physics step.
            if (waitFor is WaitForFixedUpdate) return phase == FrameLoop.Phase.Update;
            if (waitFor is Coroutine) return ((Coroutine)waitFor).done;
            if (waitFor is AsyncOperation) return ((AsyncOperation)waitFor).isDone;
            if (waitFor is CustomYieldInstruction) return !((CustomYieldInstruction)waitFor).keepWaiting;
            return phase == FrameLoop.Phase.Update;
        }

        /// <summary>Runs the coroutine to its next wait when what it waits for is over in this phase.</summary>
        internal void Step(FrameLoop.Phase phase)
        {
            if (done) return;
            if (phase != FrameLoop.Phase.Immediate && !Ready(phase)) return;
            waitFor = null;
            while (!done)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Stop();
                    return;
                }
                if (done) return;
                if (!more)
                {
                    stack.Pop();
                    if (stack.Count == 0) { Stop(); return; }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator && !(y is CustomYieldInstruction)) { stack.Push((IEnumerator)y); continue; }
                waitFor = y;
                if (y is WaitForSeconds) resumeAt = Time.time + ((WaitForSeconds)y).seconds;
                if ((y is Coroutine && ((Coroutine)y).done) || (y is AsyncOperation && ((AsyncOperation)y).isDone)) continue;
                return;
            }
        }
    }
}

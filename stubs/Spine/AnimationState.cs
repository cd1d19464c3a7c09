// Stand-in for the skeletal animation runtime (Spine): the animation state, its tracks and track entries, with their Start, Complete, End and Event callbacks.
using System;
using System.Collections.Generic;

namespace Spine
{
    public delegate void TrackEntryDelegate(TrackEntry trackEntry);
    public delegate void TrackEntryEventDelegate(TrackEntry trackEntry, Event e);

    /// <summary>The skeleton data and the mix times between animations.</summary>
    public class AnimationStateData
    {
        readonly Dictionary<KeyValuePair<string, string>, float> mixes = new Dictionary<KeyValuePair<string, string>, float>();

        public AnimationStateData(SkeletonData skeletonData) { SkeletonData = skeletonData; }
        public SkeletonData SkeletonData { get; private set; }
        public float DefaultMix { get; set; }

        public void SetMix(string fromName, string toName, float duration)
        {
            mixes[new KeyValuePair<string, string>(fromName, toName)] = duration;
        }
        public void SetMix(Animation from, Animation to, float duration) { SetMix(from.Name, to.Name, duration); }
        public float GetMix(Animation from, Animation to)
        {
            float d;
            return from != null && to != null && mixes.TryGetValue(new KeyValuePair<string, string>(from.Name, to.Name), out d) ? d : DefaultMix;
        }
    }

    /// <summary>An animation on a track: it waits Delay seconds, then its TrackTime runs at TimeScale.</summary>
    public class TrackEntry
    {
        internal bool started, completedOnce;
        internal int completions;

        public int TrackIndex { get; internal set; }
        public Animation Animation { get; internal set; }
        public bool Loop { get; set; }
        public float Delay { get; set; }
        public float TrackTime { get; set; }
        public float TimeScale { get; set; } = 1f;
        public float Alpha { get; set; } = 1f;
        public float MixDuration { get; set; }
        public TrackEntry Next { get; internal set; }
        /// <summary>The animation time: TrackTime wrapped by the duration when looping, else held at the end.</summary>
        public float AnimationTime
        {
            get
            {
                float d = Animation.Duration;
                if (d <= 0) return 0;
                return Loop ? TrackTime % d : Math.Min(TrackTime, d);
            }
        }
        public bool IsComplete { get { return TrackTime >= Animation.Duration; } }

        public event TrackEntryDelegate Start, End, Complete;
        public event TrackEntryEventDelegate Event;

        internal void OnStart() { if (Start != null) Start(this); }
        internal void OnEnd() { if (End != null) End(this); }
        internal void OnComplete() { if (Complete != null) Complete(this); }
        internal void OnEvent(Spine.Event e) { if (Event != null) Event(this, e); }

        public override string ToString() { return Animation == null ? "<none>" : Animation.Name; }
    }

    /// <summary>
    /// Plays animations on numbered tracks. Each Update moves the tracks on: Start runs when an entry
    /// begins, Complete at the end of each cycle (once for a non-looping entry), End when the entry
    /// leaves its track (replaced, cleared, or done without anything queued after it).
    /// </summary>
    public class AnimationState
    {
        readonly ExposedList<TrackEntry> tracks = new ExposedList<TrackEntry>();
        readonly ExposedList<Spine.Event> events = new ExposedList<Spine.Event>();
        readonly Dictionary<TrackEntry, float> lastApplied = new Dictionary<TrackEntry, float>();

        public AnimationState(AnimationStateData data)
        {
            if (data == null) throw new ArgumentNullException("data");
            Data = data;
        }

        public AnimationStateData Data { get; private set; }
        public float TimeScale { get; set; } = 1f;

        public event TrackEntryDelegate Start, End, Complete;
        public event TrackEntryEventDelegate Event;

        public TrackEntry GetCurrent(int trackIndex) { return trackIndex < tracks.Count ? tracks.Items[trackIndex] : null; }

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            return SetAnimation(trackIndex, Data.SkeletonData.FindAnimation(animationName), loop);
        }
        /// <summary>Replaces what the track plays (ending it and what was queued) with the animation, from its start.</summary>
        public TrackEntry SetAnimation(int trackIndex, Animation animation, bool loop)
        {
            if (animation == null) throw new ArgumentNullException("animation");
            TrackEntry entry = NewEntry(trackIndex, animation, loop);
            TrackEntry current = GetCurrent(trackIndex);
            if (current != null) entry.MixDuration = Data.GetMix(current.Animation, animation);
            SetCurrent(trackIndex, entry);
            return entry;
        }

        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            return AddAnimation(trackIndex, Data.SkeletonData.FindAnimation(animationName), loop, delay);
        }
        /// <summary>
        /// Queues the animation after the track's last entry. A delay above 0 counts from the start of
        /// that entry; 0 or less counts from its end (one cycle when it loops).
        /// </summary>
        public TrackEntry AddAnimation(int trackIndex, Animation animation, bool loop, float delay)
        {
            if (animation == null) throw new ArgumentNullException("animation");
            TrackEntry entry = NewEntry(trackIndex, animation, loop);
            TrackEntry last = GetCurrent(trackIndex);
            if (last == null)
            {
                entry.Delay = Math.Max(0, delay);
                SetCurrent(trackIndex, entry);
                return entry;
            }
            while (last.Next != null) last = last.Next;
            last.Next = entry;
            entry.MixDuration = Data.GetMix(last.Animation, animation);
            entry.Delay = delay > 0 ? delay : Math.Max(0, last.Animation.Duration + delay);
            return entry;
        }

        public void ClearTracks()
        {
            for (int i = 0; i < tracks.Count; i++) ClearTrack(i);
            tracks.Clear();
        }
        public void ClearTrack(int trackIndex)
        {
            TrackEntry current = GetCurrent(trackIndex);
            if (current == null) return;
            tracks.Items[trackIndex] = null;
            Ended(current);
        }

        /// <summary>Moves every track on by delta seconds (times TimeScale and each entry's TimeScale), running the callbacks that fall due.</summary>
        public void Update(float delta)
        {
            delta *= TimeScale;
            for (int i = 0; i < tracks.Count; i++)
            {
                TrackEntry current = tracks.Items[i];
                if (current == null) continue;
                float d = delta * current.TimeScale;
                if (current.Delay > 0)
                {
                    current.Delay -= d;
                    if (current.Delay > 0) continue;
                    d = -current.Delay;
                    current.Delay = 0;
                }
                if (!current.started) { Started(current); if (tracks.Items[i] != current) continue; }
                current.TrackTime += d;
                Cycles(current);
                if (tracks.Items[i] != current) continue;

                TrackEntry next = current.Next;
                if (next != null)
                {
                    // The queued entry's delay counts on the current entry's time.
                    if (current.TrackTime >= next.Delay)
                    {
                        float over = current.TrackTime - next.Delay;
                        next.Delay = 0;
                        current.Next = null;
                        tracks.Items[i] = next;
                        Ended(current);
                        if (tracks.Items[i] == next)
                        {
                            Started(next);
                            next.TrackTime = over / Math.Max(1e-6f, current.TimeScale) * next.TimeScale;
                            Cycles(next);
                        }
                    }
                }
                else if (!current.Loop && current.completedOnce)
                {
                    tracks.Items[i] = null;
                    Ended(current);
                }
            }
        }

        /// <summary>Poses the skeleton with each track's animation and fires the events its timelines passed.</summary>
        public void Apply(Skeleton skeleton)
        {
            for (int i = 0; i < tracks.Count; i++)
            {
                TrackEntry current = tracks.Items[i];
                if (current == null || !current.started) continue;
                float last;
                if (!lastApplied.TryGetValue(current, out last)) last = -1;
                float time = current.TrackTime;
                events.Clear();
                current.Animation.Mix(skeleton, last, time, current.Loop, events, current.Alpha);
                lastApplied[current] = time;
                foreach (Spine.Event e in events.ToArray())
                {
                    current.OnEvent(e);
                    if (Event != null) Event(current, e);
                }
            }
        }

        TrackEntry NewEntry(int trackIndex, Animation animation, bool loop)
        {
            return new TrackEntry { TrackIndex = trackIndex, Animation = animation, Loop = loop };
        }

        void SetCurrent(int index, TrackEntry entry)
        {
            if (index >= tracks.Count) tracks.Resize(index + 1);
            TrackEntry old = tracks.Items[index];
            tracks.Items[index] = entry;
            if (old != null) Ended(old);
        }

        void Started(TrackEntry e)
        {
            e.started = true;
            e.OnStart();
            if (Start != null) Start(e);
        }

        // Complete once per finished cycle of a looping entry, once in all for one that does not loop.
        void Cycles(TrackEntry e)
        {
            float d = e.Animation.Duration;
            if (!e.Loop)
            {
                if (e.completedOnce || e.TrackTime < d) return;
                e.completedOnce = true;
                Completed(e);
                return;
            }
            if (d <= 0)
            {
                if (!e.completedOnce) { e.completedOnce = true; Completed(e); }
                return;
            }
            while (e.TrackTime >= (e.completions + 1) * d)
            {
                e.completions++;
                e.completedOnce = true;
                Completed(e);
                if (GetCurrent(e.TrackIndex) != e) return;
            }
        }

        void Completed(TrackEntry e)
        {
            e.OnComplete();
            if (Complete != null) Complete(e);
        }

        void Ended(TrackEntry e)
        {
            lastApplied.Remove(e);
            for (TrackEntry n = e.Next; n != null; n = n.Next) lastApplied.Remove(n);
            e.OnEnd();
            if (End != null) End(e);
        }
    }
}

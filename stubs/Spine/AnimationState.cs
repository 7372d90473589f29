// Stand-in for the Spine runtime's AnimationState, TrackEntry and AnimationStateData (namespace Spine): tracks of
// named animations with durations; Start/Interrupt/End/Dispose/Complete events fire as track time passes.
using System;
using System.Collections.Generic;

namespace Spine
{
    public class AnimationStateData
    {
        readonly Dictionary<string, float> _mixes = new Dictionary<string, float>();

        public AnimationStateData(SkeletonData skeletonData)
        {
            // Accepts null here; the Spine runtime throws when the skeleton data is null.
            SkeletonData = skeletonData;
        }

        public SkeletonData SkeletonData { get; private set; }
        public float DefaultMix { get; set; }

        public void SetMix(string fromName, string toName, float duration)
        {
            // Stores the pair by name without looking the animations up. The runtime throws when
            // either name is not an animation of the skeleton data.
            _mixes[fromName + "\n" + toName] = duration;
        }

        public float GetMix(Animation from, Animation to)
        {
            float d;
            if (from != null && to != null && _mixes.TryGetValue(from.Name + "\n" + to.Name, out d)) return d;
            return DefaultMix;
        }
    }

    public class TrackEntry
    {
        internal AnimationState state;
        internal bool started;
        internal bool completedOnce;

        public int TrackIndex { get; internal set; }
        public Animation Animation { get; internal set; }
        public bool Loop { get; set; }
        public float Delay { get; set; }
        public float TrackTime { get; set; }
        public float TrackEnd { get; set; }
        public float AnimationStart { get; set; }
        public float AnimationEnd { get; set; }
        public float AnimationLast { get; set; }
        public float TimeScale { get; set; }
        public float Alpha { get; set; }
        public float MixDuration { get; set; }
        public float MixTime { get; set; }
        public bool HoldPrevious { get; set; }
        public TrackEntry Next { get; internal set; }
        public TrackEntry Previous { get; internal set; }

        public float AnimationTime
        {
            get
            {
                float duration = AnimationEnd - AnimationStart;
                if (Loop && duration > 0f) return AnimationStart + TrackTime % duration;
                return Math.Min(TrackTime + AnimationStart, AnimationEnd);
            }
        }

        public bool IsComplete
        {
            get { return TrackTime >= AnimationEnd - AnimationStart; }
        }

        public event AnimationState.TrackEntryDelegate Start;
        public event AnimationState.TrackEntryDelegate Interrupt;
        public event AnimationState.TrackEntryDelegate End;
        public event AnimationState.TrackEntryDelegate Dispose;
        public event AnimationState.TrackEntryDelegate Complete;
        /// <summary>
        /// Nothing in this stub ever calls OnEvent, so Event listeners never fire. The runtime
        /// raises them from the animations' event keys.
        /// </summary>
        public event AnimationState.TrackEntryEventDelegate Event;

        internal void OnStart() { if (Start != null) Start(this); }
        internal void OnInterrupt() { if (Interrupt != null) Interrupt(this); }
        internal void OnEnd() { if (End != null) End(this); }
        internal void OnDispose() { if (Dispose != null) Dispose(this); }
        internal void OnComplete() { if (Complete != null) Complete(this); }
        internal void OnEvent(Event e) { if (Event != null) Event(this, e); }

        /// <summary>
        /// Has an empty body here. The runtime clears the rotation directions it keeps for mixing
        /// rotations.
        /// </summary>
        public void ResetRotationDirections() { }

        public override string ToString()
        {
            return Animation == null ? "<none>" : Animation.Name;
        }
    }

    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);

        public delegate void TrackEntryEventDelegate(TrackEntry trackEntry, Event e);

        public const float DefaultAnimationDuration = 1f;
        static readonly Animation EmptyAnimation = new Animation("<empty>", 0f);

        readonly List<TrackEntry> _tracks = new List<TrackEntry>();

        public AnimationState(AnimationStateData data)
        {
            if (data == null) throw new ArgumentNullException("data");
            Data = data;
            TimeScale = 1f;
        }

        public AnimationStateData Data { get; private set; }
        public float TimeScale { get; set; }

        public ExposedList<TrackEntry> Tracks
        {
            // Returns a new copy on each read, so changes to it never reach the state. The runtime
            // returns its own track list.
            get { return new ExposedList<TrackEntry>(_tracks); }
        }

        public event TrackEntryDelegate Start;
        public event TrackEntryDelegate Interrupt;
        public event TrackEntryDelegate End;
        public event TrackEntryDelegate Dispose;
        public event TrackEntryDelegate Complete;
        public event TrackEntryEventDelegate Event;

        // Unknown animations are made on first use with a default duration (there is no skeleton file to read).
        Animation FindOrCreate(string animationName)
        {
            SkeletonData skeletonData = Data.SkeletonData;
            Animation animation = skeletonData != null ? skeletonData.FindAnimation(animationName) : null;
            if (animation == null)
            {
                animation = new Animation(animationName, DefaultAnimationDuration);
                if (skeletonData != null) skeletonData.Animations.Add(animation);
            }
            return animation;
        }

        TrackEntry NewEntry(int trackIndex, Animation animation, bool loop)
        {
            // MixDuration stays at zero and is never taken from Data.GetMix, so nothing
            // crossfades. The runtime sets it from the mix of the previous entry's animation to
            // this one.
            return new TrackEntry
            {
                state = this,
                TrackIndex = trackIndex,
                Animation = animation,
                Loop = loop,
                TimeScale = 1f,
                Alpha = 1f,
                AnimationStart = 0f,
                AnimationEnd = animation.Duration,
                AnimationLast = -1f,
                TrackEnd = float.MaxValue
            };
        }

        public TrackEntry GetCurrent(int trackIndex)
        {
            return trackIndex >= 0 && trackIndex < _tracks.Count ? _tracks[trackIndex] : null;
        }

        void SetCurrent(int trackIndex, TrackEntry entry, bool interrupt)
        {
            while (_tracks.Count <= trackIndex) _tracks.Add(null);
            // The replaced entry gets Interrupt, End and Dispose at once, inside this call. The
            // runtime keeps it as the entry being mixed from and queues its events to fire after
            // the call.
            TrackEntry from = _tracks[trackIndex];
            _tracks[trackIndex] = entry;
            if (from != null)
            {
                if (interrupt)
                {
                    from.OnInterrupt();
                    if (Interrupt != null) Interrupt(from);
                }
                FireEnd(from);
            }
            entry.Previous = null;
            entry.started = true;
            entry.OnStart();
            if (Start != null) Start(entry);
        }

        void FireEnd(TrackEntry entry)
        {
            entry.OnEnd();
            if (End != null) End(entry);
            entry.OnDispose();
            if (Dispose != null) Dispose(entry);
        }

        void DisposeQueue(TrackEntry entry)
        {
            TrackEntry next = entry.Next;
            entry.Next = null;
            while (next != null)
            {
                next.OnDispose();
                if (Dispose != null) Dispose(next);
                next = next.Next;
            }
        }

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            // Unlike here, the runtime throws when the name is not an animation of the skeleton
            // data.
            return SetAnimation(trackIndex, FindOrCreate(animationName), loop);
        }

        public TrackEntry SetAnimation(int trackIndex, Animation animation, bool loop)
        {
            if (animation == null) throw new ArgumentNullException("animation");
            TrackEntry current = GetCurrent(trackIndex);
            if (current != null) DisposeQueue(current);
            TrackEntry entry = NewEntry(trackIndex, animation, loop);
            SetCurrent(trackIndex, entry, true);
            return entry;
        }

        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            return AddAnimation(trackIndex, FindOrCreate(animationName), loop, delay);
        }

        public TrackEntry AddAnimation(int trackIndex, Animation animation, bool loop, float delay)
        {
            if (animation == null) throw new ArgumentNullException("animation");
            TrackEntry last = GetCurrent(trackIndex);
            if (last != null)
            {
                while (last.Next != null) last = last.Next;
            }
            TrackEntry entry = NewEntry(trackIndex, animation, loop);
            if (last == null)
            {
                entry.Delay = Math.Max(0f, delay);
                SetCurrent(trackIndex, entry, true);
                return entry;
            }
            last.Next = entry;
            entry.Previous = last;
            if (delay <= 0f)
            {
                // Relative to the end of the previous entry (its next loop end when it loops).
                float duration = last.AnimationEnd - last.AnimationStart;
                if (duration > 0f)
                {
                    if (last.Loop) delay += duration * (1 + (int)(last.TrackTime / duration));
                    else delay += Math.Max(duration, last.TrackTime);
                }
                else
                {
                    delay = last.TrackTime;
                }
                if (delay < 0f) delay = 0f;
            }
            entry.Delay = delay;
            return entry;
        }

        public TrackEntry SetEmptyAnimation(int trackIndex, float mixDuration)
        {
            TrackEntry entry = SetAnimation(trackIndex, EmptyAnimation, false);
            // TrackEnd stays at float.MaxValue, so the empty entry remains current until it is
            // replaced. The runtime also sets TrackEnd to the mix duration.
            entry.MixDuration = mixDuration;
            return entry;
        }

        public TrackEntry AddEmptyAnimation(int trackIndex, float mixDuration, float delay)
        {
            TrackEntry entry = AddAnimation(trackIndex, EmptyAnimation, false, delay);
            entry.MixDuration = mixDuration;
            return entry;
        }

        public void SetEmptyAnimations(float mixDuration)
        {
            for (int i = 0; i < _tracks.Count; i++)
            {
                if (_tracks[i] != null) SetEmptyAnimation(i, mixDuration);
            }
        }

        public void ClearTracks()
        {
            for (int i = 0; i < _tracks.Count; i++) ClearTrack(i);
            _tracks.Clear();
        }

        public void ClearTrack(int trackIndex)
        {
            TrackEntry current = GetCurrent(trackIndex);
            if (current == null) return;
            DisposeQueue(current);
            _tracks[trackIndex] = null;
            FireEnd(current);
        }

        public bool Apply(Skeleton skeleton)
        {
            // Poses nothing and only reports whether any track holds an entry. The runtime applies
            // each animation to the skeleton's bones and slots.
            return _tracks.Exists(t => t != null);
        }

        // Advances every track: delays, track time, Complete at each loop end, then queued entries take over.
        public void Update(float delta)
        {
            delta *= TimeScale;
            for (int i = 0; i < _tracks.Count; i++)
            {
                TrackEntry current = _tracks[i];
                if (current == null) continue;
                float d = delta * current.TimeScale;
                if (current.Delay > 0f && current.Previous == null && current.TrackTime <= 0f)
                {
                    current.Delay -= d;
                    if (current.Delay > 0f) continue;
                    d = -current.Delay;
                    current.Delay = 0f;
                }
                float last = current.TrackTime;
                current.TrackTime += d;
                current.AnimationLast = last;
                FireCompletes(current, last);
                if (_tracks.Count <= i || _tracks[i] != current) continue;

                TrackEntry next = current.Next;
                if (next != null && current.TrackTime >= next.Delay)
                {
                    float overshoot = current.TrackTime - next.Delay;
                    current.Next = null;
                    next.Previous = null;
                    next.Delay = 0f;
                    next.TrackTime = overshoot * (current.TimeScale == 0f ? 1f : next.TimeScale / current.TimeScale);
                    SetCurrent(i, next, true);
                    if (next.TrackTime > 0f) FireCompletes(next, 0f);
                }
                else if (current.TrackTime >= current.TrackEnd && next == null)
                {
                    _tracks[i] = null;
                    FireEnd(current);
                }
            }
        }

        void FireCompletes(TrackEntry entry, float lastTime)
        {
            float duration = entry.AnimationEnd - entry.AnimationStart;
            if (entry.Loop)
            {
                if (duration <= 0f)
                {
                    RaiseComplete(entry);
                    return;
                }
                int before = lastTime < 0f ? 0 : (int)Math.Floor(lastTime / duration);
                int after = (int)Math.Floor(entry.TrackTime / duration);
                for (int n = before; n < after; n++)
                {
                    RaiseComplete(entry);
                    if (GetCurrent(entry.TrackIndex) != entry) return;
                }
            }
            else if (!entry.completedOnce && entry.TrackTime >= duration)
            {
                entry.completedOnce = true;
                RaiseComplete(entry);
            }
        }

        void RaiseComplete(TrackEntry entry)
        {
            entry.OnComplete();
            if (Complete != null) Complete(entry);
        }

        public override string ToString()
        {
            var names = new List<string>();
            foreach (var t in _tracks) if (t != null) names.Add(t.ToString());
            return names.Count == 0 ? "<none>" : string.Join(", ", names);
        }
    }
}

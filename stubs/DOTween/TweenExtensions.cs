// Stand-in for DOTween's TweenExtensions (DG.Tweening): control and queries on a running tween
// (play, pause, complete, kill, restart, rewind, goto, state, duration) and the coroutine waits.
using System.Collections;
using UnityEngine;

namespace DG.Tweening
{
    public static class TweenExtensions
    {
        public static void Complete(this Tween t)
        {
            Complete(t, false);
        }

        /// <summary>
        /// withCallbacks is ignored in this stub, and CompleteNow always runs with callbacks; in
        /// DOTween the flag decides, for sequences only, whether their internal callbacks fire.
        /// </summary>
        public static void Complete(this Tween t, bool withCallbacks)
        {
            if (t == null || !t.active || t.sequenceParent != null) return;
            t.CompleteNow(true);
        }

        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || !t.active || t.sequenceParent != null) return;
            if (complete) t.CompleteNow(true);
            DOTween.KillTween(t, true);
        }

        public static T Pause<T>(this T t) where T : Tween
        {
            if (t == null || !t.active || t.sequenceParent != null) return t;
            if (t.isPlaying)
            {
                t.isPlaying = false;
                if (t.onPause != null) t.onPause();
            }
            return t;
        }

        public static T Play<T>(this T t) where T : Tween
        {
            if (t == null || !t.active || t.sequenceParent != null) return t;
            if (!t.isPlaying && !(t.isComplete && !t.isBackwards))
            {
                t.isPlaying = true;
                if (t.onPlay != null) t.onPlay();
            }
            return t;
        }

        public static void PlayForward(this Tween t)
        {
            if (t == null || !t.active || t.sequenceParent != null) return;
            t.isBackwards = false;
            if (!t.isComplete) Play(t);
        }

        public static void PlayBackwards(this Tween t)
        {
            if (t == null || !t.active || t.sequenceParent != null) return;
            t.isBackwards = true;
            t.isComplete = false;
            if (t.fullPosition > 0f || !t.startedOnce)
            {
                if (!t.isPlaying)
                {
                    t.isPlaying = true;
                    if (t.onPlay != null) t.onPlay();
                }
            }
        }

        public static void TogglePause(this Tween t)
        {
            if (t == null || !t.active) return;
            if (t.isPlaying) Pause(t);
            else Play(t);
        }

        /// <summary>
        /// This stub never fires onPlay here, unlike DOTween, which fires onPlay when it restarts a
        /// paused tween that has already played.
        /// </summary>
        public static void Restart(this Tween t, bool includeDelay = true)
        {
            if (t == null || !t.active || t.sequenceParent != null) return;
            t.isBackwards = false;
            t.ResetToStart(includeDelay);
            t.isPlaying = true;
        }

        public static void Restart(this Tween t, bool includeDelay, float changeDelayTo)
        {
            if (t == null || !t.active || t.sequenceParent != null) return;
            if (changeDelayTo >= 0) t.delay = changeDelayTo;
            Restart(t, includeDelay);
        }

        public static void Rewind(this Tween t, bool includeDelay = true)
        {
            if (t == null || !t.active || t.sequenceParent != null) return;
            t.ResetToStart(includeDelay);
            t.isPlaying = false;
            // This stub fires onRewind on every call; DOTween fires it only when the tween
            // actually moves back, not when it is already at its start.
            if (t.onRewind != null) t.onRewind();
        }

        public static void Goto(this Tween t, float to, bool andPlay = false)
        {
            if (t == null || !t.active || t.sequenceParent != null) return;
            t.delayComplete = true;
            t.Goto(to, true, false);
            if (t.active && !t.isComplete) t.isPlaying = andPlay;
        }

        public static bool IsActive(this Tween t)
        {
            return t != null && t.active;
        }

        public static bool IsPlaying(this Tween t)
        {
            return t != null && t.active && t.isPlaying;
        }

        public static bool IsComplete(this Tween t)
        {
            return t != null && t.active && t.isComplete;
        }

        public static bool IsBackwards(this Tween t)
        {
            return t != null && t.isBackwards;
        }

        public static float Duration(this Tween t, bool includeLoops = true)
        {
            if (t == null) return 0f;
            if (!includeLoops) return t.duration;
            return t.loops < 0 ? float.PositiveInfinity : t.duration * t.loops;
        }

        public static float Elapsed(this Tween t, bool includeLoops = true)
        {
            if (t == null) return 0f;
            if (includeLoops) return t.fullPosition;
            return t.fullPosition - t.loopIndex * t.duration;
        }

        public static float ElapsedPercentage(this Tween t, bool includeLoops = true)
        {
            if (t == null) return 0f;
            if (includeLoops)
            {
                float full = Duration(t, true);
                return full <= 0f || float.IsInfinity(full) ? 0f : t.fullPosition / full;
            }
            return t.duration <= 0f ? 0f : (t.fullPosition - t.loopIndex * t.duration) / t.duration;
        }

        public static int CompletedLoops(this Tween t)
        {
            if (t == null) return 0;
            return t.isComplete ? t.loops : t.loopIndex;
        }

        public static int Loops(this Tween t)
        {
            return t == null ? 0 : t.loops;
        }

        public static float Delay(this Tween t)
        {
            return t == null ? 0f : t.delay;
        }

        public static YieldInstruction WaitForCompletion(this Tween t)
        {
            return new TweenWait(() => t == null || !t.active || t.isComplete);
        }

        public static YieldInstruction WaitForKill(this Tween t)
        {
            return new TweenWait(() => t == null || !t.active);
        }

        public static YieldInstruction WaitForElapsedLoops(this Tween t, int elapsedLoops)
        {
            return new TweenWait(() => t == null || !t.active || CompletedLoops(t) >= elapsedLoops);
        }

        public static YieldInstruction WaitForStart(this Tween t)
        {
            return new TweenWait(() => t == null || !t.active || t.startedOnce);
        }
    }

    // What a coroutine yields to wait for a tween: a nested enumerator that keeps waiting while the condition is false.
    internal sealed class TweenWait : YieldInstruction, IEnumerator
    {
        readonly System.Func<bool> _done;

        internal TweenWait(System.Func<bool> done)
        {
            _done = done;
        }

        public object Current { get { return null; } }

        public bool MoveNext()
        {
            return !_done();
        }

        public void Reset() { }
    }
}

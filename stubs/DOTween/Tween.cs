// Stand-in for DOTween's Tween and Tweener (DG.Tweening): the timeline every tween and sequence shares:
// delay, loops (Restart/Yoyo/Incremental), eases, callbacks, play/pause/complete/kill, driven by the player loop.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public delegate void TweenCallback<in T>(T value);

    public abstract class Tween
    {
        public float timeScale = 1f;
        public bool isBackwards;
        public object id;
        public object target;

        public TweenCallback onPlay;
        public TweenCallback onPause;
        public TweenCallback onRewind;
        public TweenCallback onUpdate;
        public TweenCallback onStepComplete;
        public TweenCallback onComplete;
        public TweenCallback onKill;
        internal TweenCallback onStart;

        internal bool autoKill = true;
        internal bool isIndependentUpdate;
        internal bool isRelative;
        internal bool isSpeedBased;
        internal float delay;
        internal float duration;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal Ease easeType = Ease.OutQuad;
        internal float easeOvershootOrAmplitude = 1.70158f;
        internal float easePeriod;
        internal System.Func<float, float> easeCurve;

        internal bool active = true;
        internal bool isPlaying = true;
        internal bool isComplete;
        internal bool startedOnce;
        internal Sequence sequenceParent;

        internal float fullPosition;
        internal int loopIndex;
        internal float elapsedDelay;
        internal bool delayComplete;

        internal Tween()
        {
            autoKill = DOTween.defaultAutoKill;
            easeType = DOTween.defaultEaseType;
            loopType = DOTween.defaultLoopType;
            isIndependentUpdate = DOTween.defaultTimeScaleIndependent;
        }

        internal bool IsInfinite { get { return loops < 0; } }

        internal float FullDuration
        {
            get { return loops < 0 ? float.PositiveInfinity : duration * loops; }
        }

        internal float Ease01(float t)
        {
            if (easeType == Ease.INTERNAL_Custom && easeCurve != null) return easeCurve(t);
            return EaseFunctions.Evaluate(easeType, t, easeOvershootOrAmplitude, easePeriod);
        }

        internal bool IsTargetDestroyed()
        {
            var o = target as UnityEngine.Object;
            return !ReferenceEquals(o, null) && o == null;
        }

        // Called once, the first time the tween is rendered (after its delay); tweeners read their start value here.
        internal virtual void Startup() { }

        // Renders the tween at time t (0..duration) of the given loop. jump: move without firing inner callbacks.
        internal abstract void Render(float t, int loop, bool jump, bool callbacks);

        internal void RenderLoop(int loop, float local, bool jump, bool callbacks)
        {
            float t = local;
            if (loopType == LoopType.Yoyo && (loop % 2) == 1) t = duration - local;
            Render(t, loop, jump, callbacks);
        }

        // Advances by dt seconds of this tween's own time (root tweens, from the player loop).
        internal void Advance(float dt)
        {
            if (!delayComplete)
            {
                elapsedDelay += dt;
                if (elapsedDelay < delay) return;
                dt = elapsedDelay - delay;
                elapsedDelay = delay;
                delayComplete = true;
            }
            float target = isBackwards ? fullPosition - dt : fullPosition + dt;
            Goto(target, true, true);
        }

        internal void Goto(float pos, bool callbacks, bool fromUpdate)
        {
            if (!active) return;
            float full = FullDuration;
            if (pos < 0f) pos = 0f;
            if (!IsInfinite && pos > full) pos = full;

            if (!startedOnce)
            {
                startedOnce = true;
                delayComplete = true;
                Startup();
                if (callbacks && onStart != null) onStart();
                if (!active) return;
                RenderLoop(0, 0f, false, callbacks);
                if (!active) return;
            }

            int newLoop;
            float local;
            if (duration <= 0f)
            {
                newLoop = IsInfinite ? 0 : loops - 1;
                local = 0f;
                if (!IsInfinite) pos = full;
            }
            else
            {
                newLoop = (int)Math.Floor(pos / duration);
                local = pos - newLoop * duration;
                if (!IsInfinite && newLoop >= loops)
                {
                    newLoop = loops - 1;
                    local = duration;
                }
                if (newLoop < 0) newLoop = 0;
            }

            if (newLoop > loopIndex)
            {
                for (int l = loopIndex; l < newLoop && active; l++)
                {
                    RenderLoop(l, duration, false, callbacks);
                    if (callbacks && onStepComplete != null) onStepComplete();
                    if (!active) return;
                    RenderLoop(l + 1, 0f, true, callbacks);
                }
            }
            else if (newLoop < loopIndex)
            {
                for (int l = loopIndex; l > newLoop && active; l--)
                {
                    RenderLoop(l, 0f, false, callbacks);
                    RenderLoop(l - 1, duration, true, callbacks);
                }
            }
            if (!active) return;
            loopIndex = newLoop;
            RenderLoop(newLoop, local, false, callbacks);
            fullPosition = pos;
            if (!active) return;

            // Goto and CompleteNow pass fromUpdate false, so in this stub onUpdate fires only when
            // Advance moves the tween; DOTween also fires OnUpdate when a tween is moved with Goto
            // or completed.
            if (fromUpdate && callbacks && onUpdate != null) onUpdate();
            if (!active) return;

            bool atEnd = !IsInfinite && pos >= full;
            if (atEnd && !isBackwards)
            {
                if (!isComplete)
                {
                    isComplete = true;
                    if (sequenceParent == null) isPlaying = false;
                    if (callbacks && onStepComplete != null) onStepComplete();
                    if (callbacks && active && onComplete != null) onComplete();
                    if (active && autoKill && sequenceParent == null) DOTween.KillTween(this, true);
                }
            }
            else
            {
                isComplete = false;
                if (isBackwards && pos <= 0f && sequenceParent == null)
                {
                    isPlaying = false;
                    if (callbacks && onRewind != null) onRewind();
                }
            }
        }

        // Back to the start without callbacks (Rewind/Restart).
        internal void ResetToStart(bool includeDelay)
        {
            if (startedOnce)
            {
                if (loopIndex != 0)
                {
                    for (int l = loopIndex; l > 0; l--) RenderLoop(l - 1, duration, true, false);
                    loopIndex = 0;
                }
                RenderLoop(0, 0f, true, false);
            }
            fullPosition = 0f;
            isComplete = false;
            if (includeDelay)
            {
                elapsedDelay = 0f;
                delayComplete = delay <= 0f;
            }
        }

        internal virtual void OnKilled() { }

        internal void CompleteNow(bool callbacks)
        {
            if (!active || IsInfinite) return;
            isBackwards = false;
            delayComplete = true;
            Goto(FullDuration, callbacks, false);
        }
    }

    public abstract class Tweener : Tween
    {
        internal bool isFrom;
        internal bool fromIsRelative;

        internal Tweener() { }

        internal abstract void ApplyFrom(bool relative);
    }
}

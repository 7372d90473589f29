// Stand-in for DOTween's TweenSettingsExtensions (DG.Tweening): chained settings on tweens and sequences
// (ease, delay, loops, id, target, update mode, relative, from, callbacks) and the Sequence building calls.
namespace DG.Tweening
{
    public static partial class TweenSettingsExtensions
    {
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween
        {
            if (t != null) t.autoKill = autoKillOnCompletion;
            return t;
        }

        public static T SetId<T>(this T t, object id) where T : Tween
        {
            if (t != null) t.id = id;
            return t;
        }

        public static T SetTarget<T>(this T t, object target) where T : Tween
        {
            if (t != null) t.target = target;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            if (t != null) t.loops = loops == 0 ? 1 : loops;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            if (t == null) return t;
            t.loops = loops == 0 ? 1 : loops;
            t.loopType = loopType;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            if (t == null) return t;
            t.easeType = ease;
            t.easeOvershootOrAmplitude = 1.70158f;
            t.easePeriod = 0f;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease, float overshoot) where T : Tween
        {
            if (t == null) return t;
            t.easeType = ease;
            t.easeOvershootOrAmplitude = overshoot;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease, float amplitude, float period) where T : Tween
        {
            if (t == null) return t;
            t.easeType = ease;
            t.easeOvershootOrAmplitude = amplitude;
            t.easePeriod = period;
            return t;
        }

        public static T SetRecyclable<T>(this T t) where T : Tween
        {
            // Does nothing in this stub, unlike DOTween, which marks the tween to be kept in its
            // pool and reused after it is killed instead of being discarded.
            return t;
        }

        public static T SetRecyclable<T>(this T t, bool recyclable) where T : Tween
        {
            // The argument is ignored here, while DOTween stores it as the tween's recyclable
            // flag.
            return t;
        }

        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            if (t != null) t.isIndependentUpdate = isIndependentUpdate;
            return t;
        }

        public static T SetUpdate<T>(this T t, UpdateType updateType = UpdateType.Normal, bool isIndependentUpdate = false) where T : Tween
        {
            // The updateType argument is ignored in this stub, while DOTween moves the tween to
            // that update loop.
            if (t != null) t.isIndependentUpdate = isIndependentUpdate;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (t == null || t.startedOnce) return t;
            t.delay = delay;
            t.delayComplete = false;
            return t;
        }

        public static T SetRelative<T>(this T t) where T : Tween
        {
            if (t != null && !t.startedOnce) t.isRelative = true;
            return t;
        }

        public static T SetRelative<T>(this T t, bool isRelative) where T : Tween
        {
            if (t != null && !t.startedOnce) t.isRelative = isRelative;
            return t;
        }

        public static T SetSpeedBased<T>(this T t) where T : Tween
        {
            if (t != null) t.isSpeedBased = true;
            return t;
        }

        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null) t.onStart = action;
            return t;
        }

        public static T OnPlay<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null) t.onPlay = action;
            return t;
        }

        public static T OnPause<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null) t.onPause = action;
            return t;
        }

        public static T OnRewind<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null) t.onRewind = action;
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null) t.onUpdate = action;
            return t;
        }

        public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null) t.onStepComplete = action;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null) t.onComplete = action;
            return t;
        }

        public static T OnKill<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null) t.onKill = action;
            return t;
        }

        // From: the tween starts at the given value and ends at the current one; the target jumps there at once.
        public static T From<T>(this T t) where T : Tweener
        {
            if (t != null && !t.startedOnce) t.ApplyFrom(false);
            return t;
        }

        public static T From<T>(this T t, bool isRelative) where T : Tweener
        {
            if (t != null && !t.startedOnce) t.ApplyFrom(isRelative);
            return t;
        }

        public static Sequence Append(this Sequence s, Tween t)
        {
            return s == null ? s : s.DoAppend(t);
        }

        public static Sequence Prepend(this Sequence s, Tween t)
        {
            return s == null ? s : s.DoPrepend(t);
        }

        public static Sequence Join(this Sequence s, Tween t)
        {
            return s == null ? s : s.DoJoin(t);
        }

        public static Sequence Insert(this Sequence s, float atPosition, Tween t)
        {
            if (s != null) s.AddTween(atPosition, t);
            return s;
        }

        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            return s == null ? s : s.DoAppendInterval(interval);
        }

        public static Sequence PrependInterval(this Sequence s, float interval)
        {
            return s == null ? s : s.DoPrependInterval(interval);
        }

        public static Sequence AppendCallback(this Sequence s, TweenCallback callback)
        {
            if (s != null && callback != null) s.AddCallback(s.duration, callback);
            return s;
        }

        public static Sequence PrependCallback(this Sequence s, TweenCallback callback)
        {
            if (s != null && callback != null) s.AddCallback(0f, callback);
            return s;
        }

        public static Sequence InsertCallback(this Sequence s, float atPosition, TweenCallback callback)
        {
            if (s != null && callback != null) s.AddCallback(atPosition, callback);
            return s;
        }
    }
}

// Stand-in for DOTween's Sequence (DG.Tweening): a timeline of nested tweens, callbacks and intervals that it drives itself.
using System.Collections.Generic;

namespace DG.Tweening
{
    public sealed class Sequence : Tween
    {
        internal sealed class Item
        {
            public float start;
            public Tween tween;
            public TweenCallback callback;
            public int order;
        }

        internal readonly List<Item> items = new List<Item>();
        float lastAppendStart;
        float lastT = -1f;
        int orderCounter;

        internal Sequence()
        {
            easeType = Ease.Linear;
        }

        internal static float ItemLength(Tween t)
        {
            return t.delay + t.FullDuration;
        }

        internal void AddTween(float at, Tween t)
        {
            if (t == null || t == this) return;
            DOTween.RemoveActive(t);
            t.sequenceParent = this;
            if (t.startedOnce)
            {
                // A tween kept alive (SetAutoKill(false)) that already played: nested, it plays again from its start.
                t.ResetToStart(true);
                t.startedOnce = false;
            }
            if (t.loops < 0) t.loops = 1;
            t.isPlaying = true;
            t.autoKill = false;
            items.Add(new Item { start = at, tween = t, order = orderCounter++ });
            float end = at + ItemLength(t);
            if (end > duration) duration = end;
        }

        internal void AddCallback(float at, TweenCallback callback)
        {
            items.Add(new Item { start = at, callback = callback, order = orderCounter++ });
            if (at > duration) duration = at;
        }

        internal Sequence DoAppend(Tween t)
        {
            lastAppendStart = duration;
            AddTween(duration, t);
            return this;
        }

        internal Sequence DoJoin(Tween t)
        {
            AddTween(lastAppendStart, t);
            return this;
        }

        internal Sequence DoPrepend(Tween t)
        {
            float len = ItemLength(t);
            Shift(len);
            AddTween(0f, t);
            lastAppendStart = 0f;
            return this;
        }

        internal Sequence DoAppendInterval(float interval)
        {
            lastAppendStart = duration;
            duration += interval;
            return this;
        }

        internal Sequence DoPrependInterval(float interval)
        {
            Shift(interval);
            return this;
        }

        void Shift(float by)
        {
            foreach (var item in items) item.start += by;
            duration += by;
            lastAppendStart += by;
        }

        List<Item> Sorted(bool forward)
        {
            var list = new List<Item>(items);
            list.Sort((a, b) =>
            {
                int c = a.start.CompareTo(b.start);
                if (c == 0) c = a.order.CompareTo(b.order);
                return forward ? c : -c;
            });
            return list;
        }

        internal override void Render(float t, int loop, bool jump, bool callbacks)
        {
            if (easeType != Ease.Linear && duration > 0f) t = duration * Ease01(t / duration);
            if (jump)
            {
                // A loop restart or a rewind: children go back (or forward) without callbacks.
                foreach (var item in Sorted(t >= lastT))
                {
                    if (item.tween == null || !item.tween.startedOnce) continue;
                    item.tween.Goto(Clamp(t - item.start - item.tween.delay, item.tween), false, false);
                }
                lastT = t <= 0f ? -1f : t;
                return;
            }
            float from = lastT;
            bool forward = t >= from;
            foreach (var item in Sorted(forward))
            {
                if (!active) return;
                if (item.callback != null)
                {
                    bool crossed = forward ? (from < item.start && item.start <= t) : (t < item.start && item.start <= from);
                    if (crossed && callbacks) item.callback();
                    continue;
                }
                Tween tw = item.tween;
                if (!tw.active) continue;
                float start = item.start + tw.delay;
                if (forward)
                {
                    if (t < start && !(t == 0f && start == 0f)) continue;
                    if (tw.isComplete && t - start >= tw.FullDuration) continue;
                    tw.Goto(Clamp(t - start, tw), callbacks, true);
                }
                else if (tw.startedOnce)
                {
                    tw.Goto(Clamp(t - start, tw), callbacks, true);
                }
            }
            lastT = t;
        }

        static float Clamp(float v, Tween tw)
        {
            if (v < 0f) return 0f;
            float full = tw.FullDuration;
            return v > full ? full : v;
        }

        internal override void OnKilled()
        {
            foreach (var item in items)
            {
                if (item.tween != null && item.tween.active)
                {
                    item.tween.active = false;
                    item.tween.OnKilled();
                }
            }
        }
    }
}

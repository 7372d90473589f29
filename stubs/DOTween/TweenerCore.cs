// Stand-in for DOTween's TweenerCore, DOGetter/DOSetter (DG.Tweening.Core) and plugin options (DG.Tweening.Plugins.Options):
// a tweener that reads its start value through a getter and writes eased values through a setter.
using System;
using DG.Tweening.Plugins;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);

    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
        public T2 startValue;
        public T2 endValue;
        public T2 changeValue;
        public TPlugOptions plugOptions;
        public DOGetter<T1> getter;
        public DOSetter<T1> setter;
        internal TweenPlugin<T1, T2, TPlugOptions> plugin;
        bool valuesSet;

        internal TweenerCore(DOGetter<T1> getter, DOSetter<T1> setter, T2 endValue, float duration,
            TweenPlugin<T1, T2, TPlugOptions> plugin)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
            this.plugin = plugin;
        }

        internal override void Startup()
        {
            if (valuesSet) return;
            valuesSet = true;
            T2 current = plugin.FromValue(this, getter());
            if (isFrom)
            {
                // From(): the given value is where the tween starts; the current value is where it ends.
                T2 from = fromIsRelative || isRelative ? plugin.Add(current, endValue) : endValue;
                startValue = from;
                endValue = current;
            }
            else
            {
                startValue = current;
                if (isRelative) endValue = plugin.Add(current, endValue);
            }
            changeValue = plugin.Sub(endValue, startValue);
            plugin.Prepare(this);
        }

        internal override void ApplyFrom(bool relative)
        {
            isFrom = true;
            fromIsRelative = relative;
            Startup();
            if (!IsTargetDestroyed()) setter(plugin.Evaluate(this, 0f, 0));
        }

        internal override void Render(float t, int loop, bool jump, bool callbacks)
        {
            if (IsTargetDestroyed()) return;
            if (!valuesSet) Startup();
            float eased = duration <= 0f ? 1f : Ease01(Math.Min(1f, Math.Max(0f, t / duration)));
            int increments = loopType == LoopType.Incremental ? loop : 0;
            setter(plugin.Evaluate(this, eased, increments));
        }
    }
}

namespace DG.Tweening.Plugins
{
    // How one kind of value is read, added and interpolated.
    public abstract class TweenPlugin<T1, T2, TPlugOptions> where TPlugOptions : struct
    {
        internal abstract T2 FromValue(DG.Tweening.Core.TweenerCore<T1, T2, TPlugOptions> t, T1 value);
        internal abstract T2 Add(T2 a, T2 b);
        internal abstract T2 Sub(T2 a, T2 b);
        internal virtual void Prepare(DG.Tweening.Core.TweenerCore<T1, T2, TPlugOptions> t) { }
        internal abstract T1 Evaluate(DG.Tweening.Core.TweenerCore<T1, T2, TPlugOptions> t, float eased, int increments);
    }
}

namespace DG.Tweening.Plugins.Options
{
    public struct NoOptions { }

    public struct FloatOptions { public bool snapping; }

    public struct VectorOptions { public AxisConstraint axisConstraint; public bool snapping; }

    public struct ColorOptions { public bool alphaOnly; }

    public struct QuaternionOptions { public RotateMode rotateMode; public AxisConstraint axisConstraint; }

    public struct StringOptions { public bool richTextEnabled; public ScrambleMode scrambleMode; }

    public struct RectOptions { public bool snapping; }

    public struct PathOptions { public PathMode mode; }
}

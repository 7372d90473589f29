// Stand-in for DOTween's special tweeners (DG.Tweening): punch, shake, path, jump and quaternion tweens,
// each computed from its start value and the eased time.
using System;

namespace DG.Tweening
{
    internal sealed class CustomTweener : Tweener
    {
        readonly Action _startup;
        readonly Action<float, float> _apply;
        bool _started;

        // startup: reads the start values; apply(eased, linear): writes the value for the eased and the plain time fraction.
        internal CustomTweener(object target, float duration, Action startup, Action<float, float> apply)
        {
            this.target = target;
            this.duration = duration;
            _startup = startup;
            _apply = apply;
        }

        internal override void Startup()
        {
            if (_started) return;
            _started = true;
            if (_startup != null) _startup();
        }

        internal override void ApplyFrom(bool relative)
        {
            Startup();
            if (!IsTargetDestroyed()) _apply(0f, 0f);
        }

        internal override void Render(float t, int loop, bool jump, bool callbacks)
        {
            if (IsTargetDestroyed()) return;
            Startup();
            float linear = duration <= 0f ? 1f : Math.Min(1f, Math.Max(0f, t / duration));
            _apply(Ease01(linear), linear);
        }
    }
}

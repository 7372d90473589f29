// Stand-in for DOTween's TweenSettingsExtensions.SetEase(AnimationCurve) (DG.Tweening): ease by a curve.
using UnityEngine;

namespace DG.Tweening
{
    public static partial class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, AnimationCurve animCurve) where T : Tween
        {
            if (t == null) return t;
            t.easeType = Ease.INTERNAL_Custom;
            // The curve gets the ease input as is here, while DOTween stretches the input to the
            // time of the curve's last key.
            t.easeCurve = animCurve == null ? null : new System.Func<float, float>(animCurve.Evaluate);
            return t;
        }
    }
}

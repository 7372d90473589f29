// Stand-in for DOTween's ease equations (DG.Tweening): the standard Penner easing curves, written from their formulas.
using System;

namespace DG.Tweening
{
    internal static class EaseFunctions
    {
        const float PiOver2 = (float)(Math.PI / 2);
        const float TwoPi = (float)(Math.PI * 2);

        // t in 0..1 (time fraction), returns the eased fraction.
        internal static float Evaluate(Ease ease, float t, float overshootOrAmplitude, float period)
        {
            switch (ease)
            {
                case Ease.Linear:
                // The Flash eases are plain linear here. In DOTween they flash back and forth a
                // number of times set by the overshoot value, with the period shaping that motion.
                case Ease.Flash:
                case Ease.InFlash:
                case Ease.OutFlash:
                case Ease.InOutFlash:
                    return t;
                case Ease.INTERNAL_Zero:
                    return 1f;
                case Ease.InSine: return 1f - (float)Math.Cos(t * PiOver2);
                case Ease.OutSine: return (float)Math.Sin(t * PiOver2);
                case Ease.InOutSine: return -0.5f * ((float)Math.Cos(Math.PI * t) - 1f);
                case Ease.InQuad: return t * t;
                case Ease.OutQuad: return -t * (t - 2f);
                case Ease.InOutQuad:
                    t *= 2f;
                    if (t < 1f) return 0.5f * t * t;
                    t -= 1f;
                    return -0.5f * (t * (t - 2f) - 1f);
                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: t -= 1f; return t * t * t + 1f;
                case Ease.InOutCubic:
                    t *= 2f;
                    if (t < 1f) return 0.5f * t * t * t;
                    t -= 2f;
                    return 0.5f * (t * t * t + 2f);
                case Ease.InQuart: return t * t * t * t;
                case Ease.OutQuart: t -= 1f; return -(t * t * t * t - 1f);
                case Ease.InOutQuart:
                    t *= 2f;
                    if (t < 1f) return 0.5f * t * t * t * t;
                    t -= 2f;
                    return -0.5f * (t * t * t * t - 2f);
                case Ease.InQuint: return t * t * t * t * t;
                case Ease.OutQuint: t -= 1f; return t * t * t * t * t + 1f;
                case Ease.InOutQuint:
                    t *= 2f;
                    if (t < 1f) return 0.5f * t * t * t * t * t;
                    t -= 2f;
                    return 0.5f * (t * t * t * t * t + 2f);
                case Ease.InExpo: return t <= 0f ? 0f : (float)Math.Pow(2, 10 * (t - 1f));
                case Ease.OutExpo: return t >= 1f ? 1f : 1f - (float)Math.Pow(2, -10 * t);
                case Ease.InOutExpo:
                    if (t <= 0f) return 0f;
                    if (t >= 1f) return 1f;
                    t *= 2f;
                    if (t < 1f) return 0.5f * (float)Math.Pow(2, 10 * (t - 1f));
                    return 0.5f * (2f - (float)Math.Pow(2, -10 * (t - 1f)));
                case Ease.InCirc: return -((float)Math.Sqrt(1f - t * t) - 1f);
                case Ease.OutCirc: t -= 1f; return (float)Math.Sqrt(1f - t * t);
                case Ease.InOutCirc:
                    t *= 2f;
                    if (t < 1f) return -0.5f * ((float)Math.Sqrt(1f - t * t) - 1f);
                    t -= 2f;
                    return 0.5f * ((float)Math.Sqrt(1f - t * t) + 1f);
                case Ease.InBack:
                    return t * t * ((overshootOrAmplitude + 1f) * t - overshootOrAmplitude);
                case Ease.OutBack:
                    t -= 1f;
                    return t * t * ((overshootOrAmplitude + 1f) * t + overshootOrAmplitude) + 1f;
                case Ease.InOutBack:
                {
                    float s = overshootOrAmplitude * 1.525f;
                    t *= 2f;
                    if (t < 1f) return 0.5f * (t * t * ((s + 1f) * t - s));
                    t -= 2f;
                    return 0.5f * (t * t * ((s + 1f) * t + s) + 2f);
                }
                case Ease.InElastic: return 1f - OutElastic(1f - t, overshootOrAmplitude, period);
                case Ease.OutElastic: return OutElastic(t, overshootOrAmplitude, period);
                case Ease.InOutElastic:
                    if (t < 0.5f) return 0.5f * (1f - OutElastic(1f - t * 2f, overshootOrAmplitude, period));
                    return 0.5f * OutElastic(t * 2f - 1f, overshootOrAmplitude, period) + 0.5f;
                case Ease.InBounce: return 1f - OutBounce(1f - t);
                case Ease.OutBounce: return OutBounce(t);
                case Ease.InOutBounce:
                    if (t < 0.5f) return 0.5f * (1f - OutBounce(1f - t * 2f));
                    return 0.5f * OutBounce(t * 2f - 1f) + 0.5f;
                default:
                    // Unset and unknown eases fall back to DOTween's default, OutQuad.
                    return -t * (t - 2f);
            }
        }

        static float OutElastic(float t, float amplitude, float period)
        {
            if (t <= 0f) return 0f;
            if (t >= 1f) return 1f;
            if (period <= 0f) period = 0.3f;
            float s;
            if (amplitude < 1f)
            {
                amplitude = 1f;
                s = period / 4f;
            }
            else
            {
                s = period / TwoPi * (float)Math.Asin(1f / amplitude);
            }
            return amplitude * (float)Math.Pow(2, -10 * t) * (float)Math.Sin((t - s) * TwoPi / period) + 1f;
        }

        static float OutBounce(float t)
        {
            if (t < 1f / 2.75f) return 7.5625f * t * t;
            if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
            if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
            t -= 2.625f / 2.75f;
            return 7.5625f * t * t + 0.984375f;
        }
    }
}

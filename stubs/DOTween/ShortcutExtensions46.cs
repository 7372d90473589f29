// Stand-in for DOTween's uGUI shortcuts, ShortcutExtensions46 (DG.Tweening): CanvasGroup, Graphic (Image, Text, TMP text)
// and Image fades, colors and fill amounts.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static partial class ShortcutExtensions46
    {
        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            var t = DOTween.To(() => target.alpha, x => target.alpha = x, endValue, duration);
            t.target = target;
            return t;
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            var t = DOTween.ToAlpha(() => target.color, x => target.color = x, endValue, duration);
            t.target = target;
            return t;
        }

        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            var t = DOTween.To(() => target.color, x => target.color = x, endValue, duration);
            t.target = target;
            return t;
        }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            if (endValue > 1f) endValue = 1f;
            else if (endValue < 0f) endValue = 0f;
            var t = DOTween.To(() => target.fillAmount, x => target.fillAmount = x, endValue, duration);
            t.target = target;
            return t;
        }
    }
}

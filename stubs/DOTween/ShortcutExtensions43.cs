// Stand-in for DOTween's ShortcutExtensions43 (DG.Tweening): SpriteRenderer fades and colors.
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions43
    {
        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            var t = DOTween.ToAlpha(() => target.color, x => target.color = x, endValue, duration);
            t.target = target;
            return t;
        }

        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
        {
            var t = DOTween.To(() => target.color, x => target.color = x, endValue, duration);
            t.target = target;
            return t;
        }
    }
}

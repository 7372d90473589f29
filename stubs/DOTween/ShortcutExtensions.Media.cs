// Stand-in for DOTween's ShortcutExtensions for materials, line renderers, cameras and audio sources (DG.Tweening).
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensionsMedia
    {
        public static Tweener DOFade(this Material target, float endValue, float duration)
        {
            var t = DOTween.ToAlpha(() => target.color, x => target.color = x, endValue, duration);
            t.target = target;
            return t;
        }

        public static Tweener DOColor(this Material target, Color endValue, float duration)
        {
            var t = DOTween.To(() => target.color, x => target.color = x, endValue, duration);
            t.target = target;
            return t;
        }

        public static Tweener DOColor(this Material target, Color endValue, string property, float duration)
        {
            var t = DOTween.To(() => target.GetColor(property), x => target.SetColor(property, x), endValue, duration);
            t.target = target;
            return t;
        }

        public static int DOKill(this Material target, bool complete = false)
        {
            return DOTween.Kill(target, complete);
        }

        public static Tweener DOColor(this LineRenderer target, Color2 startValue, Color2 endValue, float duration)
        {
            Color2 change = endValue - startValue;
            var t = new CustomTweener(target, duration, null, (e, l) =>
            {
                Color2 c = startValue + change * e;
                target.startColor = c.ca;
                target.endColor = c.cb;
            });
            return DOTween.Register(t);
        }
    }
}

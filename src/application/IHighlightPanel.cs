/*
 * Declares a highlight panel configured with a screen Rect, a scale and a shape. It can be
 * configured at once or animated over a duration, which returns a DOTween Tween. It also has Reset
 * and the current scale.
 */
using DG.Tweening;
using UnityEngine;

namespace fenlevio.application
{
    public interface IHighlightPanel
    {
        void Reset();

        void Configure(Rect screenHighlightArea, float highlightScale, HighlightShape shape);
        Tween ConfigureAnimated(Rect screenHighlightArea, float highlightScale, HighlightShape shape, float duration);

        float HighlightScale { get; }
    }
}

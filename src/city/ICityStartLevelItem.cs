/*
 * City start-level item that builds a DOTween show Tween, reports whether it is visible and
 * updates a timer.
 */
using DG.Tweening;

namespace fenlevio.city
{
    public interface ICityStartLevelItem
    {
        Tween CreateShowSequence();

        bool IsVisible();

        void UpdateTimer();
    }
}

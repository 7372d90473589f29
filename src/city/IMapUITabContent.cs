/*
 * Contract for a map UI tab's content: it is configured with the holder that hosts it, shown with
 * an animation, driven by back and highlight buttons, and removed either at once through Destroy
 * or after a hide animation.
 */
using UnityEngine;

namespace fenlevio.city
{
    public interface IMapUITabContent
    {
        void Configure(IMapUITabContentHolder tabContentContainer, bool isStartupTab);

        void PlayShowAnimation();

        void Destroy();

        void HandleBackButton();

        void PlayHideAnimationAndDestroy();

        void HandleBackgroundHighlightButton();

        bool IsShowAnimationPlaying();
    }
}

/*
 * Soft loading screen engine whose fades return DOTween sequences, so callers can wait on or chain
 * a fade; FadeIn optionally takes a sprite to show.
 */
using DG.Tweening;
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.city
{
    public interface ISoftLoadingScreenEngine : IBaseEngine, IInjectable
    {
        Sequence FadeIn(Sprite sprite);

        Sequence FadeIn();

        Sequence FadeOut();

        bool IsShowing();
    }
}

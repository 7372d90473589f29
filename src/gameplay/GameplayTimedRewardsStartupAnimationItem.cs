/*
 * Drives one reward icon in the timed-rewards startup overlay. The glow and ring stay hidden while
 * enabled until PlayImpactAnimation shows them and returns a sequence that flashes the glow and
 * grows and fades the ring.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public class GameplayTimedRewardsStartupAnimationItem : MonoBehaviour
    {
        public Image icon;
        public Image glow;
        public Image ring;

        protected void OnEnable()
        {
            glow.enabled = false;
            ring.enabled = false;
        }

        public Sequence PlayImpactAnimation()
        {
            glow.enabled = true;
            ring.enabled = true;

            // The glow fades in over 0.05 s and then out over 0.2 s. The ring grows from zero
            // scale while fading over 0.3 s, so the whole sequence runs 0.3 s.
            return TweenFactory
                   .UISequence()
                   .Insert(0.0f, glow.DOFade(0.0f, 0.05f).From().SetEase(Ease.OutQuad))
                   .Insert(0.05f, glow.DOFade(0.0f, 0.2f).SetEase(Ease.OutQuad))
                   .Insert(0.0f, ring.DOFade(0.0f, 0.3f).SetEase(Ease.OutQuad))
                   .Insert(0.0f, ring.transform.DOScale(0.0f, 0.3f).From().SetEase(Ease.OutQuad));
        }
    }
}

/*
 * Slides and fades a ropes panel in or out and returns the sequence, so BannerRoot can insert it
 * into its own banner sequences.
 */
using DG.Tweening;
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.application
{
    public class BannerRopesAnimation : MonoBehaviour
    {
        public CanvasGroup RopesPanel;

        private void Awake()
        {
            // The panel stays inactive until a show sequence starts.
            RopesPanel.gameObject.SetActive(false);
        }

        public Tween CreateShowAnimation()
        {
            return TweenFactory.UISequence()
                    .OnStart(() =>
                {
                    RopesPanel.gameObject.SetActive(true);
                    // The panel starts 500 units above its rest position at alpha 0.
                    RopesPanel.transform.localPosition = Vector3.up * 500;
                    RopesPanel.alpha = 0f;
                })
                .Insert(0f, RopesPanel.transform.DOLocalMove(Vector3.zero, 0.6f).SetEase(Ease.OutBack))
                .Insert(0f, RopesPanel.DOFade(1f, 0.3f).SetEase(Ease.InCubic));
        }

        public Tween CreateHideAnimation()
        {
            return TweenFactory.UISequence()
                    .Insert(0f, RopesPanel.transform.DOLocalMove(Vector3.up * 500, 0.4f).SetEase(Ease.InBack))
                    .Insert(0f, RopesPanel.DOFade(0.1f, 0.3f).SetEase(Ease.InCubic))
                    .OnComplete(() =>
                {
                    RopesPanel.gameObject.SetActive(false);
                });
        }
    }
}

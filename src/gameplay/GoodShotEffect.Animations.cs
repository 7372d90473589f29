/*
 * Builds a DOTween sequence for the good-shot popup, with all times in seconds from the start of
 * the sequence. A glow layer is added only when the stored glow type is not None. On completion
 * the touched alphas, colours and scales are put back to resting values, so the same popup object
 * can play again.
 */
using DG.Tweening;
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public partial class GoodShotEffect
    {
        public Sequence GoodShotEffectAnimation()
        {
            // The label fades in over 0.3 s, squashes and stretches until 0.8 s, and fades out
            // from 0.9 s. The multiplier is hidden at once, then fades in with a pop at 0.3 s and
            // fades from 0.9 s. The splash grows from zero and fades from 0.5 s. The longest track
            // ends at 0.9 + 0.4 = 1.3 s.
            Sequence sequence = TweenFactory.GameplaySequence()
                .OnComplete(() =>
                {
                    mainLabel.alpha = 1;
                    splashSpriteRenderer.color = Color.white;
                    multiplierSpriteRenderer.color = Color.white;
                    multiplierSpriteRenderer.transform.localScale = new Vector3(0.6f, 0.6f);
                    if (_glowType != GlowType.None)
                    {
                        glowSpriteRenderer.transform.localScale = Vector3.one;
                        glowSpriteRenderer.color = Color.white;
                    }
                })                
                .Insert(0, DOTween.To(() => mainLabel.alpha, x => mainLabel.alpha = x, 0, 0.3f).From())
                .Insert(0, mainLabel.transform.DOScale(new Vector3(1.6f, 1f), 0.2f))
                .Insert(0.2f, mainLabel.transform.DOScale(new Vector3(1f, 1.6f), 0.1f))
                .Insert(0.3f, mainLabel.transform.DOScale(new Vector3(1.6f, 1f), 0.1f))
                .Insert(0.4f, mainLabel.transform.DOScale(new Vector3(1f, 1f), 0.1f))
                .Insert(0.6f, mainLabel.transform.DOScale(new Vector3(1.3f, 1f), 0.1f))
                .Insert(0.7f, mainLabel.transform.DOScale(new Vector3(1f, 1f), 0.1f))
                .Insert(0.9f, DOTween.To(() => mainLabel.alpha, x => mainLabel.alpha = x, 0, 0.3f))
                .Insert(0, multiplierSpriteRenderer.DOFade(0, 0))
                .Insert(0.3f, multiplierSpriteRenderer.DOFade(0, 0.2f).From())
                .Insert(0.3f, multiplierSpriteRenderer.transform.DOScale(1.6f, 0.2f))
                .Insert(0.5f, multiplierSpriteRenderer.transform.DOScale(1f, 0.1f))
                .Insert(0.9f, multiplierSpriteRenderer.DOFade(0, 0.4f))
                .Insert(0, splashSpriteRenderer.transform.DOScale(Vector3.zero, 0.3f).From())
                .Insert(0.5f, splashSpriteRenderer.DOFade(0, 0.7f));

            if (_glowType != GlowType.None)
            {
                // Small grows the glow to 2x and Big to 3x, while it turns 45 degrees over 0.7 s
                // and fades out in the second half.
                float glowScale = (_glowType == GlowType.Small) ? 2f : 3f;
                sequence
                    .Insert(0, glowSpriteRenderer.transform.DORotate(new Vector3(0, 0, 45), 0.7f))
                    .Insert(0, glowSpriteRenderer.transform.DOScale(new Vector3(glowScale, glowScale), 0.7f))
                    .Insert(0.35f, glowSpriteRenderer.DOFade(0, 0.35f));
            }

            return sequence;
        }
    }
}

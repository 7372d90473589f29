/*
 * Shows or hides a trader figure with a speech bubble using DOTween sequences. Start hides
 * everything and records the trader's resting local position. The show animation returns to that
 * position after a hide has moved the trader down to Y -200. Each SetTraderMessage call first
 * finishes the running sequence, so calls that come quickly one after another still end in a
 * consistent state.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;
using fenlevio.foundation;

namespace fenlevio.city
{
    public class TraderBehaviour : MonoBehaviour
    {
        public Image trader;
        public TextMeshProUGUI traderLabel;
        public RectTransform traderSpeechBubble;
        public RectTransform optionalIcon;

        /// <summary>
        /// At most one sequence runs at a time; the next SetTraderMessage call replaces it.
        /// </summary>
        private Sequence _currentTraderAnimation;

        private Vector3 _traderPosition;

        protected void Start()
        {
            trader.color = new Color(1,1,1,0);
            traderSpeechBubble.localScale = Vector3.zero;

            // Only the Y value is used, as the target the show tween moves back to.
            _traderPosition = trader.gameObject.transform.localPosition;

            if (optionalIcon != null)
            {
                optionalIcon.localScale = Vector3.zero;
            }
        }

        public void SetTraderMessage(bool isEnabled, string text)
        {
            if (_currentTraderAnimation != null)
            {
                // Kill(true) jumps the old sequence to its end values before the new one starts.
                // For example, a hide cut off halfway snaps to alpha 0 at Y -200, and the show
                // then tweens back from there.
                _currentTraderAnimation.Kill(true);
            }

            if (isEnabled)
            {
                traderLabel.text = text;

                // Timeline: from 0 to 0.1s the trader moves back and fades in, from 0.1 to 0.2s
                // the bubble grows, and from 0.2 to 0.3s the label fades in.
                _currentTraderAnimation = TweenFactory.UISequence()
                    .Insert(0f,
                        trader.transform.DOLocalMoveY(_traderPosition.y, .1f))
                    .Insert(0f, trader
                        .DOFade(1f, .1f))
                    .Insert(.1f, traderSpeechBubble
                        .DOScale(1, .1f))
                    .Insert(.2f, DOTween.To(() => traderLabel.alpha, a => traderLabel.alpha = a, 1, .1f))
                    ;

                if (optionalIcon != null)
                {
                    // The icon overshoots to 1.2, dips to 0.9 and settles at 1 by 0.5s.
                    _currentTraderAnimation.Insert(.1f, optionalIcon.DOScale(1.2f, .1f))
                        .Insert(.2f, optionalIcon.DOScale(.9f, .1f))
                        .Insert(.3f, optionalIcon.DOScale(1f, .2f))
                        ;
                }
            }
            else
            {
                // Runs in reverse order: the label fades first, then from 0.1s the trader fades
                // and the bubble shrinks, and from 0.2s to 0.5s the trader slides down to Y -200.
                _currentTraderAnimation =  TweenFactory.UISequence()
                    .Insert(0f, DOTween.To(() => traderLabel.alpha, a => traderLabel.alpha = a, 0, .1f))
                    .Insert(.1f, trader
                        .DOFade(0f, .3f))
                    .Insert(.1f, traderSpeechBubble
                        .DOScale(0f, .1f))
                    .Insert(.2f, trader.transform
                        .DOLocalMoveY(-200f, .3f))
                    ;

                if (optionalIcon != null)
                {
                    _currentTraderAnimation.Insert(.1f,
                        optionalIcon.DOScale(0f, .1f));
                }
            }
        }
    }
}

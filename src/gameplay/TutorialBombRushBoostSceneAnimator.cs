/*
 * Builds the bomb-rush boost tutorial as one DOTween sequence of UI tweens placed at absolute
 * times. A hand taps the inactive button, the bars swap and bombs pop in, then the hand taps the
 * trigger, the box shakes, and the explosion images pop in staggered while bubbles swell and fade.
 * The finished sequence is returned to the caller.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public class TutorialBombRushBoostSceneAnimator : TutorialSceneAnimator
    {
        /// <summary>
        /// Opaque white with zero alpha; the hand is set to it first so that its opening fade
        /// starts from invisible.
        /// </summary>
        private readonly Color CLEAR_COLOR = new Color(1f, 1f, 1f, 0f);

        public Image hand;
        public Image inactiveButton;
        public Image bottomBar;
        public Image triggerButton;
        public List<Image> bombs;
        public List<Image> boomPatterns;
        public List<Image> boomWords;
        public List<Transform> boomShardGroups;
        public List<Image> bubbles;
        public Transform triggerButtonTarget;
        public Transform triggerBoxContainer;
        public Transform handTarget;
        public Transform handTargetTrigger;
        public Transform bottomBarOutTarget;
        public Transform buttonContainer;
        public Transform buttonOutTarget;
        public Transform triggerBoxOutTarget;

        public override Sequence CreateAnimationSequence()
        {
            // Insert uses absolute times, so tweens that share a start time run together whatever
            // their order in the code.
            var sequence = TweenFactory.UISequence();
            hand.color = CLEAR_COLOR;

            // The hand dips to 0.9 at 1.0s and returns at 1.2s, the moment the inactive button
            // fades. From() slides the trigger box in from its out target. The shake runs from 3s
            // to 5s, and the empty callback at 5s also marks that end.
            sequence.Insert(0f, hand.DOFade(1f, 0.3f))
                    .Insert(0.3f, hand.transform.DOLocalMove(handTarget.transform.localPosition, 0.5f))
                    .Insert(1f, hand.transform.DOScale(0.9f, 0.2f).SetEase(Ease.InSine))
                    .Insert(1.2f, hand.transform.DOScale(1f, 0.2f).SetEase(Ease.OutSine))
                    .Insert(1.2f, inactiveButton.DOFade(0f, 0.1f))
                    .Insert(1.5f, bottomBar.transform.DOLocalMove(bottomBarOutTarget.localPosition, 0.5f))
                    .Insert(1.5f, buttonContainer.DOLocalMove(buttonOutTarget.localPosition, 0.5f))
                    .Insert(1.5f, triggerBoxContainer.DOLocalMove(triggerBoxOutTarget.localPosition, 0.5f).From())
                    .Insert(2f, hand.transform.DOLocalMove(handTargetTrigger.transform.localPosition, 0.5f))
                    .Insert(2.5f, hand.transform.DOScale(0.9f, 0.2f).SetEase(Ease.InSine))
                    .Insert(2.7f, triggerButton.transform.DOLocalMove(triggerButtonTarget.localPosition, 1f))
                    .Insert(2.7f, hand.transform.DOScale(1f, 0.2f).SetEase(Ease.OutSine))
                    .Insert(3f, triggerBoxContainer.transform.DOShakePosition(2f, 10, 10, 90))
                    .Insert(3f, hand.transform.DOLocalMove(new Vector3(100, -100, 0), 0.3f).SetRelative())
                    .Insert(3f, hand.DOFade(0f, 0.3f))
                    .InsertCallback(5f, () => { });

            for (int i = 0; i < bombs.Count; i++)
            {
                // From() makes each bomb start at scale 4 and alpha 0 and settle at its placed
                // values, all beginning at 1.5s.
                sequence.Insert(1.5f, bombs[i].transform.DOScale(4f, 0.5f).From().SetEase(Ease.OutBack))
                        .Insert(1.5f, bombs[i].DOFade(0f, 0.3f).From());
            }

            for (int i = 0; i < boomPatterns.Count; i++)
            {
                // Staggered by 0.1s per index, so pattern 2 starts at 2.9s, 0.2s after the trigger
                // button begins to move.
                sequence.Insert(2.7f + (i * 0.1f), boomPatterns[i].transform.DOScale(4f, 0.5f).From().SetEase(Ease.OutBack))
                        .Insert(2.7f + (i * 0.1f), boomPatterns[i].DOFade(0f, 0.3f).From());
            }

            for (int i = 0; i < boomWords.Count; i++)
            {
                sequence.Insert(2.7f + (i * 0.1f), boomWords[i].transform.DOScale(4f, 0.5f).From().SetEase(Ease.OutBack))
                        .Insert(2.7f + (i * 0.1f), boomWords[i].DOFade(0f, 0.3f).From());
            }

            for (int i = 0; i < boomShardGroups.Count; i++)
            {
                // Shard groups grow out of zero scale to their placed scale.
                sequence.Insert(2.7f + (i * 0.1f), boomShardGroups[i].transform.DOScale(0f, 0.5f).From().SetEase(Ease.OutSine));
            }

            for (int i = 0; i < bubbles.Count; i++)
            {
                // These tweens do not use From(), so the bubbles end at scale 1.5 and fully
                // transparent. The 0.01s stagger starts bubble 10 at 2.8s.
                sequence.Insert(2.7f + (i * 0.01f), bubbles[i].transform.DOScale(1.5f, 0.3f));
                sequence.Insert(2.7f + (i * 0.01f), bubbles[i].DOFade(0f, 0.3f));
            }

            return sequence;
        }
    }
}

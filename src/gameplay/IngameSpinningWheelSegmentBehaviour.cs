/*
 * A segment of the in-game spinning wheel that extends the base segment. It shows bubble icons
 * only for extra-shots rewards and an amount label only for lives rewards. Flashing a segment
 * whose reward is None plays a red flash with a "try again" label; any other reward uses the base
 * flash. The None visuals are hidden at setup and again once the red flash ends, so a reused
 * segment starts clean.
 */
using System.Collections;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.application;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay {
    public class IngameSpinningWheelSegmentBehaviour : SpinningWheelSegmentBehaviour {

        public Image noneFlashIcon;
        public Image darkSliceBackground;
        public TextMeshProUGUI tryAgainLabel;
        public GameObject extraShotsBubbleContainer;
        public Image[] bubbleSpriteList;
        public BubbleAppearanceConfig bubbleAppearanceConfig;

        public override void SetupWithReward(int index, WheelSegmentData segmentData) {
            base.SetupWithReward(index, segmentData);

            // The bubble container is switched on or off every time, because a segment may be set
            // up again with a different reward type.
            extraShotsBubbleContainer.SetActive(GetRewardType() == RewardItemType.ExtraShots);

            // The amount text shows only for lives, which hides the label the base class set up
            // for every other type.
            amountLabel.enabled = GetRewardType() == RewardItemType.Lives;

            ResetRewardNoneUI();
        }

        private void ResetRewardNoneUI() {
            noneFlashIcon.enabled = false;
            darkSliceBackground.enabled = false;
            tryAgainLabel.enabled = false;
        }

        /// <summary>
        /// The returned Coroutine lets the caller yield until the chosen flash routine has
        /// finished.
        /// </summary>
        public override Coroutine PlayFlashAnimation() {
            return GetRewardType() switch {
                RewardItemType.None => StartCoroutine(RedFlashAnimationRoutine()),
                _ => StartCoroutine(FlashAnimationRoutine())
            };
        }

        /// <summary>
        /// Runs two sequences one after the other. SetUpdate(true) makes both ignore
        /// Time.timeScale, so they still play while gameplay is paused. The first blinks the icon
        /// on at 0.05s and off at 0.1s. The second fades the icon back in at 0.2s and grows the
        /// label to 1.5 scale at 0.5s, then shrinks it to 1 by 0.9s. It fades the icon out at 4s,
        /// and at about 4.1s it hides all three elements again.
        /// </summary>
        private IEnumerator RedFlashAnimationRoutine() {
            Color iconFade = Color.white;
            iconFade.a = 0f;

            noneFlashIcon.enabled = true;
            noneFlashIcon.color = iconFade;

            darkSliceBackground.enabled = true;
            // From() makes the background fade from full alpha down to the alpha it already has,
            // over one second.
            darkSliceBackground.DOFade(1f, 1f).From();

            tryAgainLabel.enabled = true;
            // The label starts at zero scale so that seq2 can pop it in.
            tryAgainLabel.transform.localScale = Vector3.zero;

            Sequence seq1 = DOTween.Sequence()
                .SetUpdate(true)
                .Insert(0.05f, noneFlashIcon.DOFade(1f, 0.01f))
                .Insert(0.1f, noneFlashIcon.DOFade(0f, 0.01f))
                .SetLoops(1, LoopType.Restart);

            yield return seq1.Play().WaitForCompletion();

            Sequence seq2 = DOTween.Sequence()
                .SetUpdate(true)
                .Insert(0.2f, noneFlashIcon.DOFade(1f, 0.1f))
                .Insert(4f, noneFlashIcon.DOFade(0f, 0.1f))
                .Insert(0.5f, tryAgainLabel.transform.DOScale(1.5f, 0.2f))
                .Insert(0.7f, tryAgainLabel.transform.DOScale(1f, 0.2f))
                .OnComplete(ResetRewardNoneUI);

            yield return seq2.Play().WaitForCompletion();
        }

        /// <summary>
        /// Each bubble image at index i takes the first sprite of the collection for colors[i], so
        /// colors needs at least as many entries as bubbleSpriteList.
        /// </summary>
        public void ConfigureExtraShots(ExtraShotsPackageConfig ingameWheelExtraShots) {
            for(int i = 0; i < bubbleSpriteList.Length; i++) {
                bubbleSpriteList[i].sprite = bubbleAppearanceConfig.GetCollection(ingameWheelExtraShots.colors[i]).sprites[0];
            }
        }
    }
}

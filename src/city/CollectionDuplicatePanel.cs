/*
 * Plays the duplicate-conversion panel. It slides in, flies duplicate doobers toward its input
 * rarity icon while a progress bar fills toward the per-rarity convert amount, then counts earned
 * rewards down into the badge and slides out. ShowDuplicateAnimationForRarity drives the whole run
 * as a coroutine, calling Configure, MoveIn, the count-up tweens, CountRewardsDown and MoveOut in
 * that order. Setup must run first, since it stores the doober helper, the config and the two
 * panel Y positions, and hides the panel. CountUpTo leaves the whole-reward count in
 * _amountOfRewards, which CountRewardsDown reads afterwards, so the two must be called in that
 * order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
    public class CollectionDuplicatePanel : MonoBehaviour
    {
        public CanvasGroup canvasGroup;
        public ProgressBarBehaviour progressbar;
        public Image rarityIndicator;
        public Image rarityIndicatorInput;

        public GameObject rewardBadge;
        public TextMeshProUGUI amountOfRewardsLabel;

        public RectTransform spawnDooberRect;
        public BadgeBehaviour badge;
        public CollectablePieceUIConfig collectableUIConfig;

        /// <summary>
        /// Duplicates needed per reward, set by Configure. CountUpTo divides by it and takes the
        /// remainder, so Configure must run before CountUpTo.
        /// </summary>
        private int _amountUntilReward;
        /// <summary>
        /// Rarities shown on rarityIndicator, cycled once per filled bar. Configure reads element
        /// 0, so the list needs at least one entry.
        /// </summary>
        private List<CollectionsRarity> _rewardRarities;
        private int _amountOfRewards;
        private PieceDoobers _pieceDoobers;
        private CollectionsConfig _collectionsConfig;

        /// <summary>
        /// World-space Y values read once in Setup from panelMoveOutPosition and
        /// panelMoveInPosition. Moving those transforms later doesn't change where the panel
        /// slides.
        /// </summary>
        private float _duplicatePanelInitialY;
        private float _duplicatePanelTargetY;

        public Transform screenMiddleForReveal;
        public Transform panelMoveInPosition;
        public Transform panelMoveOutPosition;

        // durations of the doobers flying up and the countdown of collectables
        const float DOOBER_FLY_UP_DURATION = 1.5f;
        const float DOOBER_FLY_UP_LOOP_DELAY = .15f;
        const float DOOBER_FLY_UP_MIDDLEPOS_PAUSE = .4f;

        const float DOOBER_FLY_DOWN_DURATION = 1f;
        const float DOOBER_FLY_DOWN_LOOP_DELAY = .15f;

        const float DUPLICATE_PROGRESSBAR_DURATION = 0.5f;
        const float PAUSE_INTERVAL = 0.3f;

        public void Setup(PieceDoobers pieceDoobers, CollectionsConfig collectionsConfig)
        {
            _pieceDoobers = pieceDoobers;
            _collectionsConfig = collectionsConfig;
            _duplicatePanelInitialY = panelMoveOutPosition.position.y;
            _duplicatePanelTargetY = panelMoveInPosition.position.y;

            gameObject.SetActive(false);
        }

        /// <summary>
        /// Resets the bar to currentAmount out of amountUntilReward and shows the first reward
        /// rarity and the input rarity. Setting the count to 0 hides the reward badge.
        /// </summary>
        public void Configure(int currentAmount,
            int amountUntilReward,
            List<CollectionsRarity> rewardRarities,
            CollectionsRarity rarity)
        {
            _amountUntilReward = amountUntilReward;
            _rewardRarities = rewardRarities;

            progressbar.SetProgress(currentAmount, amountUntilReward);
            rarityIndicator.sprite = this.collectableUIConfig.GetDescriptionForItemRarity(rewardRarities[0]).raritySprite;
            rarityIndicatorInput.sprite = this.collectableUIConfig.GetDescriptionForItemRarity(rarity).raritySprite;
            SetAmountOfRewardsLabel(0);
        }

        /// <summary>
        /// Builds the tweens that fill the bar up to toAmount duplicates, emptying it after each
        /// whole reward. Example with _amountUntilReward 5 and toAmount 12: two full fills and an
        /// overflow of 2. The first fill takes loopDelay and starts at initDelay, the second takes
        /// duration and starts at initDelay + loopDelay, and a final fill to 2 is appended after
        /// them.
        /// </summary>
        public Sequence CountUpTo(int toAmount, float duration, float initDelay = 0, float loopDelay = 0)
        {
            int amountOfRewards = Mathf.FloorToInt(toAmount / (float) _amountUntilReward);
            int overflow = toAmount % _amountUntilReward;
            // The partly filled bar counts as one more in amountOfRewardsEver, but only whole
            // rewards are stored in _amountOfRewards, which CountRewardsDown later ticks off.
            int amountOfRewardsEver = amountOfRewards;
            if (overflow > 0)
            {
                amountOfRewardsEver += 1;
            }

            Sequence sequence = TweenFactory.UISequence();
            for (int i = 0; i < amountOfRewards; i++)
            {
                // Every fill but the last lasts only as long as the stagger between fills, so they
                // chain back to back. Only the last full fill uses the full duration.
                float dur = i != amountOfRewards - 1 ? loopDelay : duration;
                float delay = initDelay + i * loopDelay;
                int currentAmountOfRewards = i + 1;
                // Index of the rarity shown after this fill, wrapping round the list: with two
                // rarities, fills 1, 2 and 3 show entries 1, 0 and 1.
                int rewardIndex = (i + 1) % _rewardRarities.Count;
                var animation = progressbar.AnimateTo(_amountUntilReward, fillupDuration: dur);
                // Once the bar is full, this swaps to the next reward rarity, shows the reward
                // count so far and empties the bar for the next fill.
                animation.OnComplete(() =>
                {
                    rarityIndicator.sprite = this.collectableUIConfig.GetDescriptionForItemRarity(_rewardRarities[rewardIndex]).raritySprite;
                    SetAmountOfRewardsLabel(currentAmountOfRewards);
                    progressbar.SetProgress(0, _amountUntilReward);
                });

                sequence.Insert(delay, animation);
                // Short pop of the rarity icon right after each fill: it scales up to 1.1 over
                // 0.1s, then back to 1 over the next 0.1s.
                sequence.Insert(delay + dur, rarityIndicator.transform.DOScale(1.1f, 0.1f));
                sequence.Insert(delay + dur + 0.1f, rarityIndicator.transform.DOScale(1f, 0.1f));
            }

            // With no full reward, the remaining fill is the first tween, so it carries initDelay
            // itself. Otherwise Append already places it after the earlier fills, which include
            // the delay.
            float lastDelay = amountOfRewards != 0 ? 0 : initDelay;
            var lastAnim = progressbar.AnimateTo(overflow, initDelay: lastDelay, fillupDuration: duration);
            sequence.Append(lastAnim);

            // Only whole rewards are stored for CountRewardsDown; the partly filled bar is left
            // out.
            _amountOfRewards = amountOfRewards;
            return sequence;
        }

        /// <summary>
        /// Ticks the reward label from _amountOfRewards down to 0, adding 1 to the badge per tick
        /// and waiting duration seconds of real time between ticks. Does nothing when no whole
        /// reward was reached.
        /// </summary>
        public IEnumerator CountRewardsDown(float duration)
        {
            if (_amountOfRewards > 0)
            {
                var waitPerReward = new ReusableWaitForSecondsRealtime(duration);
                int amountToDisplay = _amountOfRewards;
                for (int i = 0; i < _amountOfRewards; i++)
                {
                    amountToDisplay -= 1;
                    SetAmountOfRewardsLabel(amountToDisplay);
                    badge.AddDelta(1);
                    yield return waitPerReward;
                }
            }
        }

        /// <summary>
        /// At 0 the badge object is hidden, though the label text is still written.
        /// </summary>
        private void SetAmountOfRewardsLabel(int amountOfRewards)
        {
            bool hasRewards = amountOfRewards > 0;
            rewardBadge.SetActive(hasRewards);
            amountOfRewardsLabel.text = L.FormatNumber(amountOfRewards);
        }

        /// <summary>
        /// Activates the panel, then fades it in from transparent to its current alpha over
        /// PAUSE_INTERVAL while it slides to the stored target Y over 0.6s with an overshoot ease.
        /// Yields until both tweens finish.
        /// </summary>
        public IEnumerator MoveIn()
        {
            gameObject.SetActive(true);

            Sequence sequence = TweenFactory.UISequence();
            sequence.Insert(0f, canvasGroup.DOFade(0f, PAUSE_INTERVAL).From());
            sequence.Insert(0f,
                canvasGroup.transform.DOMoveY(_duplicatePanelTargetY, 0.6f)
                    .SetEase(Ease.OutBack));
            yield return sequence.WaitForCompletion();
        }

        /// <summary>
        /// Slides the panel back to the stored start Y over 0.4s and fades it out over 0.1s
        /// starting at 0.3s. It then waits another PAUSE_INTERVAL, about 0.7s in all.
        /// </summary>
        public IEnumerator MoveOut()
        {
            Sequence moveOutSequence = TweenFactory.UISequence();

            // Kept so OnComplete can restore the alpha after the fade. MoveIn's From fade returns
            // to the current alpha, so if the alpha stayed at 0 the next MoveIn would remain
            // invisible.
            var previousAlpha = canvasGroup.alpha;

            Tween reset = canvasGroup.transform.DOMoveY(_duplicatePanelInitialY, DOOBER_FLY_UP_MIDDLEPOS_PAUSE)
                .SetEase(Ease.InBack);

            moveOutSequence.Insert(0, reset)
                .Insert(PAUSE_INTERVAL, canvasGroup.DOFade(0, 0.1f)).AppendInterval(PAUSE_INTERVAL)
                .OnComplete(() =>
                {
                    gameObject.SetActive(false);
                    canvasGroup.alpha = previousAlpha;
                });

            yield return moveOutSequence.WaitForCompletion();
        }

        /// <summary>
        /// Runs the whole panel sequence for one rarity. With an empty duplicates list it yields
        /// nothing and the panel stays hidden. A null or empty rewards list skips the count-down
        /// step.
        /// </summary>
        public IEnumerator ShowDuplicateAnimationForRarity(CollectionsRarity rarity,
            List<ConvertUnclaimedResult> duplicates,
            List<RewardItemConfig> rewards,
            int previousAmountOfDuplicates,
            Vector3 badgePosition)
        {
            if (duplicates.Count > 0)
            {
                List<CollectionsRarity> rewardRarity = CollectionsConfigHelper.GetRewardRarity(rarity, rewards);

                // Duplicates per reward for this rarity; it becomes the bar's maximum.
                int duplicatesConvertAmount = _collectionsConfig.GetDuplicatesConvertAmount(rarity);

                Configure(previousAmountOfDuplicates,
                    duplicatesConvertAmount,
                    rewardRarity,
                    rarity);

                yield return MoveIn();

                // Read after MoveIn has finished, so the doobers aim at the icon's resting
                // position rather than where it was mid-slide.
                var inputRarityPosition = rarityIndicatorInput.transform.position;
                Sequence duplicateSequence = _pieceDoobers.DooberDuplicatesCountUp(duplicates,
                    badgePosition,
                    inputRarityPosition,
                    screenMiddleForReveal,
                    DOOBER_FLY_UP_DURATION,
                    DOOBER_FLY_UP_LOOP_DELAY,
                    DOOBER_FLY_UP_MIDDLEPOS_PAUSE);

                // Total duplicates after this batch. For example, 3 already held plus 4 new gives
                // 7, which CountUpTo splits into whole rewards and a remainder.
                int toAmount = previousAmountOfDuplicates + duplicates.Count;
                // The bar tweens start after 1.9s and use the same stagger as the doober fly-up
                // loop delay.
                CountUpTo(toAmount, DUPLICATE_PROGRESSBAR_DURATION, initDelay:1.9f, loopDelay:DOOBER_FLY_UP_LOOP_DELAY);
                duplicateSequence.AppendInterval(.8f);

                // The badge drops by the whole batch at once, before the doobers finish;
                // CountRewardsDown later adds 1 back per reward.
                badge.AddDelta(-duplicates.Count);
                yield return duplicateSequence.WaitForCompletion();

                if (rewards != null && rewards.Count > 0)
                {
                    // duplicates count down to nothing.
                    Sequence rewardSequence = _pieceDoobers.DooberDuplicatesCountDown(rewards,
                        spawnDooberRect.position,
                        badgePosition,
                        transform,
                        DOOBER_FLY_DOWN_DURATION,
                        DOOBER_FLY_DOWN_LOOP_DELAY);

                    // Started alongside the reward doobers rather than awaited. The label ticks
                    // down every DOOBER_FLY_DOWN_LOOP_DELAY while the doobers fly, and only the
                    // doober sequence is waited on.
                    StartCoroutine(CountRewardsDown(DOOBER_FLY_DOWN_LOOP_DELAY));

                    rewardSequence.AppendInterval(PAUSE_INTERVAL);
                    yield return rewardSequence.WaitForCompletion();
                }

                yield return MoveOut();
            }
        }
    }
}

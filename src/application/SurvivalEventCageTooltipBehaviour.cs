/*
 * Builds and animates a cage's reward tooltip. Configure fills two rows of reward slots, hides
 * unused ones, hooks up the tap area and builds a paused scale sequence. Visibility is a single
 * flag, flipped by taps or by the timed startup routine. A per-frame coroutine started in OnEnable
 * plays the sequence forward or backward to match the flag. That coroutine does nothing until
 * Configure has created the sequence.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.foundation;

namespace fenlevio.application
{
    public class SurvivalEventCageTooltipBehaviour : MonoBehaviour
    {
        public TextMeshProUGUI rewardsLabel;
        public Button tapArea;

        public List<SurvivalEventCageTooltipRewardBehaviour> topRowRewardItems;
        public List<SurvivalEventCageTooltipRewardBehaviour> bottomRowRewardItems;

        public HorizontalLayoutGroup bottomRowGroup;
        public Transform tooltipRewardContainer;

        /// <summary>
        /// Not auto-killed so it can be replayed in both directions many times; it is killed in
        /// OnDestroy.
        /// </summary>
        private Sequence _tooltipSequence;

        private bool _isTooltipVisible;
        /// <summary>
        /// Set on any tap so the startup auto-show stops toggling once the player has interacted.
        /// </summary>
        private bool _hasToggledTooltipFromInput;

        private void OnEnable()
        {
            StartCoroutine(TooltipAnimationRoutine());
        }

        public void Configure(
            List<RewardItemConfig> rewards,
            RewardItemDescriptionConfig rewardItemDescriptionConfig,
            Dictionary<string, HatIconDescriptionConfig> hatIconDescriptionConfigs,
            bool showRewardsAtStartup)
        {
            // The top row fills indices 0 through topItemsToConfigure inclusive: with 4 rewards
            // that is 0–1, otherwise 0–2. Slots past that bound or past the end of the list are
            // hidden.
            int topItemsToConfigure = rewards.Count == 4 ? 1 : 2;

            for (int i = 0; i < topRowRewardItems.Count; i++)
            {
                SurvivalEventCageTooltipRewardBehaviour item = topRowRewardItems[i];
                if (i <= topItemsToConfigure && i < rewards.Count)
                {
                    RewardItemConfig rewardItemConfig = rewards[i];
                    HatIconDescriptionConfig hatDescription = null;
                    if (rewardItemConfig.IsHat)
                    {
                        // A hat reward needs an entry keyed by its itemId; a missing key makes the
                        // dictionary indexer throw.
                        hatDescription = hatIconDescriptionConfigs[rewardItemConfig.itemId];
                    }
                    item.ConfigureWithReward(rewardItemConfig, rewardItemDescriptionConfig, hatDescription);
                }
                else
                {
                    item.gameObject.SetActive(false);
                }
            }

            // Three or fewer rewards all fit in the top row, so the whole bottom row group is
            // hidden.
            if (rewards.Count > 3)
            {
                for (int i = 0; i < bottomRowRewardItems.Count; i++)
                {
                    SurvivalEventCageTooltipRewardBehaviour item = bottomRowRewardItems[i];
                    // Bottom slots continue right after the top row. With 4 rewards they take
                    // indices 2 and 3; with 5 rewards, indices 3 and 4.
                    int rewardIndex = i + topItemsToConfigure + 1;
                    if (rewardIndex < rewards.Count)
                    {
                        RewardItemConfig rewardItemConfig = rewards[rewardIndex];
                        HatIconDescriptionConfig hatDescription = null;
                        if (rewardItemConfig.IsHat)
                        {
                            hatDescription = hatIconDescriptionConfigs[rewardItemConfig.itemId];
                        }
                        item.ConfigureWithReward(rewardItemConfig, rewardItemDescriptionConfig, hatDescription);
                    }
                    else
                    {
                        item.gameObject.SetActive(false);
                    }
                }
            }
            else
            {
                bottomRowGroup.gameObject.SetActive(false);
            }

            rewardsLabel.text = L.Format(LocaKeys.EVENT_survival_popup_tooltip_rewards);

            if (showRewardsAtStartup)
            {
                ShowRewardsTooltipForSomeSeconds();
            }

            tapArea.AddClickListener(HandleTap);

            // Built last; the animation routine ignores the flag until this sequence exists.
            CreateTooltipSequence();
        }

        private void CreateTooltipSequence()
        {
            _tooltipSequence = TweenFactory.UISequence().SetAutoKill(false);
            // From() animates the container from scale 0 up to its current scale, so playing
            // forward pops it open and playing backwards collapses it.
            _tooltipSequence.Insert(0, tooltipRewardContainer.DOScaleX(0, 0.2f).From().SetEase(Ease.OutBack));
            _tooltipSequence.Insert(0, tooltipRewardContainer.DOScaleY(0, 0.2f).From());
            // Kept paused so nothing plays until the animation routine reads the visibility flag.
            _tooltipSequence.Pause();
        }

        private void ShowRewardsTooltipForSomeSeconds()
        {
            StartCoroutine(ShowRewardsTooltipForSomeSecondsRoutine());
        }

        private IEnumerator ShowRewardsTooltipForSomeSecondsRoutine()
        {
            // Realtime waits ignore Time.timeScale. The tooltip is shown after 1 second and hidden
            // 2 seconds later, and each step is skipped once the player has tapped.
            yield return new WaitForSecondsRealtime(1f);
            if (!_hasToggledTooltipFromInput)
            {
                ToggleTooltip();
            }

            yield return new WaitForSecondsRealtime(2f);
            if (!_hasToggledTooltipFromInput)
            {
                ToggleTooltip();
            }
        }

        private void HandleTap()
        {
            _hasToggledTooltipFromInput = true;
            ToggleTooltip();
        }

        private void ToggleTooltip()
        {
            _isTooltipVisible = !_isTooltipVisible;
        }

        private IEnumerator TooltipAnimationRoutine()
        {
            while (true)
            {
                // Stays null until Configure runs, which can happen after OnEnable has already
                // started this loop.
                if (_tooltipSequence != null)
                {
                    if (_isTooltipVisible)
                    {
                        // Re-issued every frame. Playing forward or backwards continues from the
                        // current position, so a toggle mid-animation simply reverses the
                        // direction.
                        _tooltipSequence.Pause();
                        _tooltipSequence.PlayForward();
                    }
                    else
                    {
                        _tooltipSequence.Pause();
                        _tooltipSequence.PlayBackwards();
                    }
                }
                yield return null;
            }
        }

        private void OnDestroy()
        {
            _tooltipSequence.Kill();
        }
    }
}

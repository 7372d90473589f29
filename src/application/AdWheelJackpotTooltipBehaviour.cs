/*
 * Shows a tooltip listing jackpot rewards in two rows, opening it one second after the rewards are
 * set and closing it two seconds later unless the player taps first. Visibility lives in one flag
 * that taps, the timed routine and ForceCloseTooltip all flip through ToggleTooltip, which also
 * opens or closes the jackpot panel's box. A coroutine started on enable polls that flag every
 * frame and plays a single reusable tween sequence forward or backward to match it. Configure must
 * run to build that sequence, since nothing animates before it exists.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.city;
using fenlevio.foundation;

namespace fenlevio.application
{
    public class AdWheelJackpotTooltipBehaviour : MonoBehaviour
    {
        public Button tapArea;
        public Image arrow;
        public List<AdWheelJackpotTooltipRewardBehaviour> topRowRewardItems;
        public List<AdWheelJackpotTooltipRewardBehaviour> bottomRowRewardItems;
        public HorizontalLayoutGroup bottomRowGroup;
        public Transform tooltipRewardContainer;
        public RewardItemDescriptionConfig rewardItemDescriptionConfig;
        public AdWheelDialogJackpotPanel jackpotPanel;

        /// <summary>
        /// Auto-kill is off so the sequence can be replayed in both directions; it is null until
        /// Configure, which the polling routine checks.
        /// </summary>
        private Sequence _tooltipSequence;
        
        private bool _isTooltipVisible;
        /// <summary>
        /// A tap sets this and each timed show clears it, so a tap cancels any automatic toggle
        /// still pending from that show.
        /// </summary>
        private bool _hasToggledTooltipFromInput;

        private void OnEnable()
        {
            StartCoroutine(TooltipAnimationRoutine());
        }

        public void Configure()
        {
            tapArea.AddClickListener(HandleTap);
            CreateTooltipSequence();
        }

        public void SetAndShowJackpot(List<RewardItemConfig> rewards)
        {
            // With exactly 4 rewards the top row takes indices 0–1 and the bottom row 2–3; with
            // any other count the top row takes 0–2 (i <= firstRowCount) and the bottom row starts
            // at 3.
            var firstRowCount = rewards.Count == 4 ? 1 : 2;
            
            for (var i = 0; i < topRowRewardItems.Count; i++)
            {
                var rewardItem = topRowRewardItems[i];
                if (i <= firstRowCount && i < rewards.Count)
                {
                    rewardItem.ConfigureWithReward(rewards[i], rewardItemDescriptionConfig);
                }
                else
                {
                    rewardItem.gameObject.SetActive(false);
                }
            }

            // Three or fewer rewards fit in the top row, so the whole bottom row group is hidden.
            if (rewards.Count > 3)
            {
                for (var i = 0; i < bottomRowRewardItems.Count; i++)
                {
                    var rewardItem = bottomRowRewardItems[i];
                    var helpIndex = i + firstRowCount + 1;
                    if (helpIndex < rewards.Count)
                    {
                        rewardItem.ConfigureWithReward(rewards[helpIndex], rewardItemDescriptionConfig);
                    }
                    else
                    {
                        rewardItem.gameObject.SetActive(false);
                    }
                }
            }
            else
            {
                bottomRowGroup.gameObject.SetActive(false);
            }
            
            ShowRewardsTooltipForSomeSeconds();
        }

        public void ForceCloseTooltip()
        {
            if (_isTooltipVisible)
            {
                ToggleTooltip();
            }
        }
        
        private void CreateTooltipSequence()
        {
            // Every tween uses From(), so the sequence starts hidden (arrow transparent, container
            // scaled to zero) and ends at the authored layout; forward shows the tooltip, backward
            // hides it.
            _tooltipSequence = TweenFactory.UISequence().SetAutoKill(false);
            _tooltipSequence
                .Insert(0, arrow.DOFade(0, 0.05f).From())
                .Insert(0, tooltipRewardContainer.DOScaleY(0, 0.2f).From().SetEase(Ease.OutBack))
                .Insert(0, tooltipRewardContainer.DOScaleX(0, 0.2f).From());
            _tooltipSequence.Pause();
        }

        private void ShowRewardsTooltipForSomeSeconds()
        {
            StartCoroutine(ShowRewardsTooltipForSomeSecondsRoutine());
        }
        private IEnumerator ShowRewardsTooltipForSomeSecondsRoutine()
        {
            _hasToggledTooltipFromInput = false;
            // Real-time waits keep this timing even when Time.timeScale is slowed or zero.
            yield return new WaitForSecondsRealtime(1f);
            if (!_hasToggledTooltipFromInput)
            {
                ToggleTooltip();
            }
            
            // If the first toggle opened the tooltip, this one closes it; a tap before either
            // toggle skips it.
            yield return new WaitForSecondsRealtime(2);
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

            if (_isTooltipVisible)
            {
                jackpotPanel.OpenBoxALittle();
            }
            else
            {
                jackpotPanel.CloseBox();
            }
        }
        
        /// <summary>
        /// The play direction is re-issued every frame from the flag, so flipping it mid-animation
        /// reverses from the current point.
        /// </summary>
        private IEnumerator TooltipAnimationRoutine()
        {
            while (true)
            {
                if (_tooltipSequence != null)
                {
                    if (_isTooltipVisible) 
                    {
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
            _tooltipSequence.Kill(false);
        }
    }
}

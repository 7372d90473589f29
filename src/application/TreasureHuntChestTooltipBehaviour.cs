/*
 * Shows a closed chest's rewards in a two-row tooltip that animates open and shut as the player
 * taps it, and can pop it open briefly on its own. Configure fills the reward slots, may start a
 * timed auto-show, hooks up the tap area, and then builds a paused tween sequence. Nothing plays
 * that sequence directly. A per-frame coroutine started in OnEnable runs it forward or backward to
 * match _isTooltipVisible, so the toggle methods only flip that flag. When one tooltip opens,
 * every tooltip in otherTooltips is closed, so at most one in the group stays open.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using fenlevio.foundation;
using TMPro;

namespace fenlevio.application {

public class TreasureHuntChestTooltipBehaviour : MonoBehaviour {


	public TextMeshProUGUI rewardsLabel;
    public Button tapArea;

    public Image chestImage;
    public Image chestOutlineImage;

    public List<TreasureHuntChestTooltipRewardBehaviour> topRowRewardItems;
    public List<TreasureHuntChestTooltipRewardBehaviour> bottomRowRewardItems;
    public HorizontalLayoutGroup bottomRowGroup;

    /// <summary>
    /// Sibling tooltips that are closed whenever this one opens.
    /// </summary>
    public List<TreasureHuntChestTooltipBehaviour> otherTooltips;

    public Transform tooltipRewardContainer;

    public Transform treasureChest;

    /// <summary>
    /// Stays null until Configure runs, and the animation routine skips it until then.
    /// </summary>
    private Sequence _tooltipSequence = null;
    private bool _isTooltipVisible = false;
    /// <summary>
    /// Set on the first tap, or when a sibling forces this tooltip shut; after that the timed
    /// auto-show no longer toggles it.
    /// </summary>
    private bool _hasToggledTooltipFromInput = false;

    #region MONO_BEHAVIOUR

    private void OnEnable() {
        StartCoroutine(TooltipAnimationRoutine());
    }

    public void Configure(List<RewardItemConfig> rewards,
                          RewardItemDescriptionConfig rewardItemDescriptionConfig,
                          Dictionary<string, HatIconDescriptionConfig> hatIconDescriptionConfigs,
                          bool showRewardsAtStartup) {

        // Index of the last top-row reward. With exactly 4 rewards, the top row takes indices 0
        // and 1 and the bottom row takes 2 and 3. With any other count, the top row takes 0 to 2.
        // For example, with 5 rewards the bottom row takes 3 and 4.
        var tooltipRewardsCount = rewards.Count == 4 ? 1 : 2;

        for (var i = 0; i < topRowRewardItems.Count; i++) {
            var rewardItem = topRowRewardItems[i];

            if (i <= tooltipRewardsCount
                && i < rewards.Count) {
                rewardItem.ConfigureWithReward(rewards[i],
                                               rewardItemDescriptionConfig,
                                               hatIconDescriptionConfigs);
            } else {
                rewardItem.gameObject.SetActive(false);
            }
        }

        if (rewards.Count > 3) { //- this means there's more rewards than what's used in the current top row
            for (var i = 0; i < bottomRowRewardItems.Count; i++) {
                var rewardItem = bottomRowRewardItems[i];
                // Continues from the reward after the last top-row index: 2 when there are 4
                // rewards, otherwise 3.
                var rewardIndex = i + tooltipRewardsCount + 1;
                if (rewardIndex < rewards.Count) {
                    rewardItem.ConfigureWithReward(rewards[rewardIndex],
                                                   rewardItemDescriptionConfig,
                                                   hatIconDescriptionConfigs);
                } else {
                    rewardItem.gameObject.SetActive(false);
                }
            }
        } else {
            bottomRowGroup.gameObject.SetActive(false);
        }

        rewardsLabel.text = L.Format(LocaKeys.EVENT_treasurehunt_popup_tooltip_rewards);

        if (showRewardsAtStartup) {
            ShowRewardsTooltipForSomeSeconds();
        }

        // Tapping marks the tooltip as under player control, so the timed auto-show stops toggling
        // it.
        tapArea.AddClickListener(HandleTap);

        CreateTooltipSequence();
    }

    private void CreateTooltipSequence() {
        // Auto-kill is off so the sequence survives reaching either end and can be replayed in
        // both directions many times.
        _tooltipSequence = TweenFactory.UISequence().SetAutoKill(false);

        // Each From() tween animates from the given value to the current one, so playing forward
        // reveals the tooltip and playing backward hides it again.
        _ = _tooltipSequence.Insert(0, chestImage.DOFade(0, 0.05f).From());

        // These callbacks are appended after the 0.05s fade, before the longer inserts below
        // extend the sequence.
        _ = _tooltipSequence.AppendCallback(() => treasureChest.gameObject.SetActive(true));
        _ = _tooltipSequence.AppendCallback(() => treasureChest.gameObject.SetActive(false));

        _ = _tooltipSequence.Insert(0, chestImage.transform.DOScale(1.1f, 0.15f).From(true).SetEase(Ease.InBack));

        _ = _tooltipSequence.Insert(0, chestOutlineImage.DOFade(0, 0.05f).From());

        _ = _tooltipSequence.Insert(0, tooltipRewardContainer.DOScaleX(0, 0.2f).From().SetEase(Ease.OutBack));
        _ = _tooltipSequence.Insert(0, tooltipRewardContainer.DOScaleY(0, 0.2f).From());

        // The sequence waits paused until the animation routine picks a direction on the next
        // frame.
        _tooltipSequence.Pause();
    }
    #endregion

    #region REWARD_ANIMATION

    private void ShowRewardsTooltipForSomeSeconds() {
        StartCoroutine(ShowRewardsTooltipForSomeSecondsRoutine());
    }

    /// <summary>
    /// Opens the tooltip after 1s and closes it 2s later, using realtime so a paused time scale
    /// does not stall it. Each step is skipped once the player or a sibling has taken over.
    /// </summary>
    private IEnumerator ShowRewardsTooltipForSomeSecondsRoutine() {
        yield return new WaitForSecondsRealtime(1);

        if (!_hasToggledTooltipFromInput) {
            ToggleTooltip();
        }

        yield return new WaitForSecondsRealtime(2);

        if (!_hasToggledTooltipFromInput) {
            ToggleTooltip();
        }
    }

    private void HandleTap() {
        _hasToggledTooltipFromInput = true;
        ToggleTooltip();
    }

    private void ToggleTooltip() {

        _isTooltipVisible = !_isTooltipVisible;

        // Only opening closes the siblings; closing this tooltip leaves the others as they are.
        if (_isTooltipVisible) {
            foreach (var tooltipBehaviour in otherTooltips) {
                tooltipBehaviour.HideOpenTooltip();
            }
        }
    }

    /// <summary>
    /// Private but called on sibling instances. It also sets their input flag, so a sibling's own
    /// auto-show cannot reopen it.
    /// </summary>
    private void HideOpenTooltip() {

        if (_isTooltipVisible) {
            _hasToggledTooltipFromInput = true;
            ToggleTooltip();
        }
    }

    private IEnumerator TooltipAnimationRoutine() {
        while (true) {
            if (_tooltipSequence != null) {

                // Pausing first and then choosing a direction every frame lets a toggle
                // mid-animation reverse the sequence from where it currently is.
                if (_isTooltipVisible) {
                    _tooltipSequence.Pause();
                    _tooltipSequence.PlayForward();
                } else {
                    _tooltipSequence.Pause();
                    _tooltipSequence.PlayBackwards();
                }
            }

            yield return null;
        }
    }

    private void OnDestroy() {
        _tooltipSequence.Kill(false);
    }

    #endregion
}
}

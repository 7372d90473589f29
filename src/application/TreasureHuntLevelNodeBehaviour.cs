/*
 * Sets up one node on the treasure hunt map from its state. If the node carries rewards, its chest
 * is configured as open only when the node is Completed, and a node with rewards but no chest only
 * logs a warning. The star is fully shown for Completed, transparent for Locked, and pulses for
 * Current.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;
using System.Collections.Generic;
using fenlevio.foundation;

namespace fenlevio.application {

public class TreasureHuntLevelNodeBehaviour : MonoBehaviour {

    public enum State {
        Locked,
        Current,
        Completed
    }

    public Image starIcon;
    public TreasureHuntChestBehaviour rewardChest;

    public void Configure(State state, List<RewardItemConfig> rewards, RewardItemDescriptionConfig rewardItemDescriptionConfig, Dictionary<string, HatIconDescriptionConfig> hatIconDescriptionConfigs, bool showRewardsAtStartup ) {

        if (rewards != null) {

            if (rewardChest != null) {

                var isOpen = state == State.Completed;
                rewardChest.Configure(isOpen, rewards, rewardItemDescriptionConfig, hatIconDescriptionConfigs, showRewardsAtStartup);

            } else {
                SBDebug.LogWarning("Misconfigured treasure hunt map", "Level node has a reward but no chest assigned.");
            }
        }

        if (state == State.Completed) {
            starIcon.color = Color.white;
        } else if (state == State.Locked) {
            starIcon.color = Color.clear;
        } else {
            // Loops forever: the star fades out over 0–1s, then back in over 1–2s.
            _ = TweenFactory.UISequence()
                            .SetLoops(-1)
                .Insert(0, starIcon.DOFade(0f, 1f).SetEase(Ease.InOutQuad))
                .Insert(1f, starIcon.DOFade(1f, 1f).SetEase(Ease.InOutQuad));
        }
    }
}
}

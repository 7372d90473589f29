/*
 * Switches a reward chest between its opened and closed look and decides whether it shows a reward
 * tooltip. An open chest hides both the closed image and the notification badge. A closed chest
 * activates its tooltip before configuring it, so the tooltip's OnEnable routine is running by the
 * time the tooltip builds its animation.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using fenlevio.foundation;
using TMPro;

namespace fenlevio.application {
public class TreasureHuntChestBehaviour : MonoBehaviour {

    public Image openImage;
    public Image closeImage;
    public Transform notificationBadge;
    public TreasureHuntChestTooltipBehaviour tooltip;

    public void Configure(bool isOpen, List<RewardItemConfig> rewards, RewardItemDescriptionConfig rewardItemDescriptionConfig, Dictionary<string, HatIconDescriptionConfig> hatIconDescriptionConfigs, bool showRewardsAtStartup) {
        openImage.gameObject.SetActive(isOpen);
        closeImage.gameObject.SetActive(!isOpen);
        notificationBadge.gameObject.SetActive(!isOpen);

        // The rewards list is only passed on while the chest is closed; an opened chest ignores
        // it.
        if (!isOpen) {
            tooltip.gameObject.SetActive(true);
            tooltip.Configure(rewards,
                              rewardItemDescriptionConfig,
                              hatIconDescriptionConfigs,
                              showRewardsAtStartup);
        } else {
            tooltip.gameObject.SetActive(false);
        }
    }
}
}

/*
 * Fills one reward slot of the chest tooltip with an icon and an amount text. A collectable with
 * an unrolled type is shown with the unrolled type's sprite. A hat swaps in its own icon when its
 * itemId is found in the dictionary, and shows no amount. Unlimited lives are formatted as time:
 * an amount of 180 or more is shown in hours (200 / 60 = 3.33, rounded to 3), and anything below
 * is shown in minutes. Every other reward shows its raw amount. The lives check calls
 * GetRewardType again, so it tests the type before unrolling.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace fenlevio.application {

public class TreasureHuntChestTooltipRewardBehaviour : MonoBehaviour {

    public Image icon;
    public TextMeshProUGUI amount;

    public void ConfigureWithReward(RewardItemConfig rewardItemConfig,
                                    RewardItemDescriptionConfig rewardItemDescriptionConfig,
                                    Dictionary<string, HatIconDescriptionConfig> hatIconDescriptionConfigs) {

        var rewardItemType = rewardItemConfig.GetRewardType();

        if (RewardItemTypeHelper.IsCollectable(rewardItemType) && rewardItemConfig.HasUnrolledRewardType()) {
            rewardItemType = rewardItemConfig.GetUnrolledRewardType();
        }

        icon.sprite = rewardItemDescriptionConfig.GetDescriptionForRewardItemType(rewardItemType).normalSprite;

        if (rewardItemConfig.IsHat) {
            HatIconDescriptionConfig hatIconDescription = null;
            if (hatIconDescriptionConfigs.TryGetValue(rewardItemConfig.itemId, out hatIconDescription)) {
                icon.sprite = hatIconDescription.icon;
            }
            amount.text = string.Empty;
        } else if (rewardItemConfig.GetRewardType() == RewardItemType.UnlimitedLives) {
            if (rewardItemConfig.amount >= 180) {
                var hours = Mathf.RoundToInt(rewardItemConfig.amount / 60f);
                amount.text = L.Format(LocaKeys.EVENT_treasurehunt_popup_tooltip_rewards_lives_h, hours.ToString());
            } else {
                amount.text = L.Format(LocaKeys.EVENT_treasurehunt_popup_tooltip_rewards_lives_min, rewardItemConfig.amount.ToString());
            }
        } else {
            amount.text = rewardItemConfig.amount.ToString();
        }

    }
}
}

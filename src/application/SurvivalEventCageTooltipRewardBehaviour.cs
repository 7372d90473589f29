/*
 * Fills one tooltip slot with a reward's icon and amount text. The icon comes from the reward
 * type, using the unrolled type for collectables that have one. Hats replace that icon with their
 * own and show no amount. Unlimited lives show a time text, and every other reward shows its
 * formatted amount.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace fenlevio.application
{
    public class SurvivalEventCageTooltipRewardBehaviour : MonoBehaviour
    {
        public Image icon;
        public TextMeshProUGUI amount;

        public void ConfigureWithReward(RewardItemConfig rewardItemConfig,
                                        RewardItemDescriptionConfig rewardItemDescriptionConfig,
                                        HatIconDescriptionConfig hatIconDescriptionConfig = null)
        {
            var rewardType = rewardItemConfig.GetRewardType();
            // Collectables that carry an unrolled type take their icon from that resolved type
            // instead of the generic one.
            if (RewardItemTypeHelper.IsCollectable(rewardType) && rewardItemConfig.HasUnrolledRewardType())
            {
                rewardType = rewardItemConfig.GetUnrolledRewardType();
            }

            icon.sprite = rewardItemDescriptionConfig.GetDescriptionForRewardItemType(rewardType).normalSprite;

            if (rewardItemConfig.IsHat)
            {
                if (hatIconDescriptionConfig == null)
                {
                    // Without a hat config, the type icon set above and any previous amount text
                    // are left as they are.
                    SBDebug.LogError("A hat icon description config is required to display hats", rewardItemConfig.itemId);
                }
                else
                {
                    amount.text = string.Empty;
                    icon.sprite = hatIconDescriptionConfig.icon;
                }
            }
            else if (rewardItemConfig.GetRewardType() == RewardItemType.UnlimitedLives)
            {
                // Amounts of 180 or more are divided by 60 and rounded for the hours key; for
                // example, 200 gives 3. Smaller amounts go to the minutes key unchanged.
                if (rewardItemConfig.amount >= 180)
                {
                    int hours = Mathf.RoundToInt(rewardItemConfig.amount / 60f);
                    amount.text = L.Format(LocaKeys.EVENT_survival_reward_lives_h, hours.ToString());
                }
                else
                {
                    amount.text = L.Format(LocaKeys.EVENT_survival_reward_lives_min, rewardItemConfig.amount.ToString());
                }
            }
            else
            {
                amount.text = L.FormatNumber(rewardItemConfig.amount);
            }
        }
    }
}

/*
 * Fills one tooltip reward slot with the reward type's normal sprite and a localized amount,
 * showing unlimited lives as hours or minutes.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace fenlevio.application
{
    public class AdWheelJackpotTooltipRewardBehaviour : MonoBehaviour
    {
        public Image icon;
        public TextMeshProUGUI amount;

        public void ConfigureWithReward(RewardItemConfig rewardItemConfig, RewardItemDescriptionConfig rewardItemDescriptionConfig)
        {
            icon.sprite = rewardItemDescriptionConfig.GetDescriptionForRewardItemType(rewardItemConfig.GetRewardType()).normalSprite;
            if (rewardItemConfig.GetRewardType() == RewardItemType.UnlimitedLives)
            {
                // Unlimited-lives amounts count minutes: from 180 up they show as whole hours,
                // e.g. 210 / 60 = 3.5 rounds to 4; below that, e.g. 150, the minutes show as is.
                if (rewardItemConfig.amount >= 180)
                {
                    var hours = Mathf.RoundToInt(rewardItemConfig.amount / 60f);
                    amount.text = L.Format(LocaKeys.WHEEL_jackpot_tooltip_rewards_lives_h, hours.ToString());
                }
                else
                {
                    amount.text = L.Format(LocaKeys.WHEEL_jackpot_tooltip_rewards_lives_min, rewardItemConfig.amount.ToString());
                }
            }
            else
            {
                amount.text = rewardItemConfig.amount.ToString();
            }
        }
    }
}

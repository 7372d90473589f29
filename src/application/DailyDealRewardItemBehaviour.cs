/*
 * Fills one daily deal reward row with the icon for the reward's type and an amount label. Timed
 * rewards and unlimited lives treat the amount as minutes and switch to hours from 180 up. Quest
 * collectibles use the GENERAL_x_label format, and any other reward shows the bare number.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace fenlevio.application
{
    public class DailyDealRewardItemBehaviour : MonoBehaviour
    {
        [SerializeField] public Image icon;
        [SerializeField] public TextMeshProUGUI rewardLabel;

        public void Setup(RewardItemConfig config, RewardItemDescriptionConfig descriptionConfig)
        {
            icon.sprite = descriptionConfig.GetDescriptionForRewardItemType(config.GetRewardType()).normalSprite;

            int amount = config.amount;

            if ( (config.GetRewardType() == RewardItemType.UnlimitedLives || config.IsTimedReward) )
            {
                int timeInMinutes = amount;
                if (timeInMinutes >= 180) // 3 hours
                {
                    // Hours are rounded to the nearest whole hour: 200 minutes is 3.33 and shows
                    // 3, and 210 minutes is 3.5, which Mathf.RoundToInt rounds to the even value
                    // 4.
                    int timeInH = Mathf.RoundToInt(timeInMinutes / 60f);
                    rewardLabel.text = L.Format(LocaKeys.GENERAL_timed_reward_label_h, timeInH.ToString());
                }
                else
                {
                    rewardLabel.text = L.Format(LocaKeys.GENERAL_timed_reward_label_min, timeInMinutes.ToString());
                }
            }
            else if (config.GetRewardType() == RewardItemType.QuestCollectible)
            {
                rewardLabel.text = L.Format(LocaKeys.GENERAL_x_label, amount.ToString());
            }
            else
            {
                rewardLabel.text = amount.ToString();
            }
        }
    }
}

/*
 * Shows one reward as an icon and a label. The icon comes from the reward type, using the unrolled
 * type for collectable types that have one. The label is formatted by kind: duration, count, hat
 * description or plain amount.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace fenlevio.application
{
    public class RewardItemBehaviour : MonoBehaviour
    {
        public Image icon;
        public TextMeshProUGUI rewardLabel;

        public void Setup(RewardItemConfig config, RewardItemDescriptionConfig descriptionConfig)
        {
            var rewardItemType = config.GetRewardType();
            //generic types should have a unrolled representation
            if (rewardItemType.IsCollectable() && config.HasUnrolledRewardType())
            {
                rewardItemType = config.GetUnrolledRewardType();
            }
            icon.sprite = descriptionConfig.GetDescriptionForRewardItemType(rewardItemType).normalSprite;

            var rewardAmount = config.amount;
            // This check uses the original reward type, not the unrolled one. For timed rewards,
            // amount is read as minutes.
            if (config.GetRewardType() == RewardItemType.UnlimitedLives || config.IsTimedReward)
            {
                var durationMinutes = rewardAmount;
                // From 180 minutes up, the duration is shown in rounded hours. Example: 200
                // minutes becomes 3.33 h and shows 3, while 150 minutes shows as 150 minutes.
                if (durationMinutes >= 180)
                {
                    var durationHours = Mathf.RoundToInt(durationMinutes / 60f);
                    rewardLabel.text =
                        L.Format(LocaKeys.GENERAL_timed_reward_label_h, durationHours.ToString());
                }
                else
                {
                    rewardLabel.text =
                        L.Format(LocaKeys.GENERAL_timed_reward_label_min, durationMinutes.ToString());
                }
            }
            else if (config.GetRewardType() == RewardItemType.QuestCollectible)
            {
                rewardLabel.text = L.Format(LocaKeys.GENERAL_x_label, rewardAmount.ToString());
            }
            else if (config.IsHat)
            {
                // Hats show a fixed description text instead of an amount.
                rewardLabel.text = L.Format(LocaKeys.COLLECTIONS_tooltip_description);
            }
            else
            {
                rewardLabel.text = rewardAmount.ToString();
            }
        }
    }
}

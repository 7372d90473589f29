/*
 * DailyDealSetupVo carries what a shop needs to show a daily deal. DailyDealPanel renders it: it
 * starts the countdown, picks the title by bonus value tier, shows the coin amount and bonus
 * value, and fills the reward slots in order.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

namespace fenlevio.application
{
    public class DailyDealSetupVo
    {
        /// <summary>
        /// The shop roots activate the panel, and call Setup, only when this is true.
        /// </summary>
        public bool shouldShowDailyDeal;
        public Product product;
        public DailyDealPurchase dailyDealPurchase;
        /// <summary>
        /// Handed to the countdown timer as its starting duration.
        /// </summary>
        public TimeSpan timeLeft;
    }

    public class DailyDealPanel : MonoBehaviour
    {
        public TextMeshProUGUI title;
        public TextMeshProUGUI coinAmount;
        public Image coinIcon;
        public TextMeshProUGUI bonusValueLabel;

        public RewardItemBehaviour[] rewardItems;
        public RewardItemDescriptionConfig rewardItemDescriptionConfig;

        public CountdownTimerBehaviour timerBehaviour;

        public virtual void Setup(DailyDealSetupVo setupVo, ITimerServiceEngine timerServiceEngine)
        {
            timerBehaviour.Setup(setupVo.timeLeft, timerServiceEngine);

            var purchase = setupVo.dailyDealPurchase;

            var bonusValueType = purchase.GetBonusValueType();
            switch (bonusValueType)
            {
                case DailyDeal.BonusValueType.Meh:
                    title.text = L.Format(LocaKeys.SHOP_dailydeal_title_small_value);
                    break;

                case DailyDeal.BonusValueType.Good:
                    title.text = L.Format(LocaKeys.SHOP_dailydeal_title_medium_value);
                    break;

                case DailyDeal.BonusValueType.Great:
                    title.text = L.Format(LocaKeys.SHOP_dailydeal_title_large_value);
                    break;

                // An unrecognised tier only logs a warning and leaves the title text as it was.
                default:
                    SBDebug.LogWarning("Unknown bonus value enum: " + bonusValueType);
                    break;
            }

            coinAmount.text = L.FormatNumber(purchase.coinProductAmount);
            var bonusValue = purchase.bonusValue;
            bonusValueLabel.text = L.Format(LocaKeys.SHOP_daily_deal_value, bonusValue);

            var rewards = purchase.rewards;
            // Rewards fill slots by index, and slots beyond the reward count are hidden. Example:
            // 3 slots and 2 rewards means slots 0 and 1 are set up and slot 2 is hidden.
            for (var i = 0; i < rewardItems.Length; i++)
            {
                var rewardItem = rewardItems[i];
                if (i >= rewards.Count)
                {
                    rewardItem.gameObject.SetActive(false);
                    continue;
                }

                var rewardItemConfig = rewards[i];
                rewardItem.Setup(rewardItemConfig, rewardItemDescriptionConfig);
            }
        }
    }
}

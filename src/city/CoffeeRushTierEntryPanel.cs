/*
 * UI panel for one coffee-rush tier. Configure applies a Config in three steps: it shows the
 * background for the state, picks the tier's cup sprite for that state, and lays the rewards out
 * in rows of two under rewardParent.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.application;

namespace fenlevio.city
{
    public class CoffeeRushTierEntryPanel : MonoBehaviour
    {
        public enum State { Default, Used, Active }

        /// <summary>
        /// Input to Configure. Rewards are shown two per row, in array order.
        /// </summary>
        public struct Config
        {
            public CoffeeRushConfig.Tier tier;
            public State state;
            public RewardItemType[] rewards;
        }

        public CoffeeRushDescriptionConfig coffeeRushDescriptionConfig;

        public Image backgroundDefault;
        public Image backgroundActive;
        public Image backgroundUsed;

        public Image coffeeCupIcon;

        public Transform rewardParent;
        /// <summary>
        /// Template row that becomes row 0; any further rows are cloned from it.
        /// </summary>
        public CoffeeRushRewardRow rewardRow;

        public void Configure(Config config)
        {
            ConfigureBackground(config.state);
            ConfigureIcon(config.tier, config.state);
            ConfigureRewards(config.rewards, config.state);
        }

        void ConfigureBackground(State state)
        {
            backgroundDefault.gameObject.SetActive(state == State.Default);
            backgroundActive.gameObject.SetActive(state == State.Active);
            backgroundUsed.gameObject.SetActive(state == State.Used);
        }

        void ConfigureIcon(CoffeeRushConfig.Tier tier, State state)
        {
            // Sprites come from the description config per tier, so each tier needs an entry
            // there.
            var icons = coffeeRushDescriptionConfig.GetCoffeeRushIcons(tier);

            switch (state)
            {
                case State.Default:
                    coffeeCupIcon.sprite = icons.defaultIcon;
                    break;
                case State.Used:
                    coffeeCupIcon.sprite = icons.usedIcon;
                    break;
                case State.Active:
                    coffeeCupIcon.sprite = icons.activeIcon;
                    break;
                // An unexpected state falls back to the default sprite and logs a warning instead
                // of leaving the old sprite.
                default:
                    coffeeCupIcon.sprite = icons.defaultIcon;
                    SBDebug.LogWarning("Unknown state for icon: " + state);
                    break;
            }
        }

        void ConfigureRewards(RewardItemType[] rewards, State state)
        {
            // Rows hold two rewards each, rounded up. Example: 5 rewards give 3 rows; rows 0 and 1
            // get two rewards and row 2 gets one. rewards must hold at least one item, because row
            // 0 is always assigned.
            int rowAmount = Mathf.CeilToInt(rewards.Length / 2f);
            var rewardRows = new CoffeeRushRewardRow[rowAmount];
            rewardRows[0] = rewardRow;

            // Iterating from the last row down and moving each row to sibling index 0 leaves the
            // rows in order 0, 1, 2… at the top of rewardParent.
            for (int i = rowAmount - 1; i >= 0; i--)
            {
                if (i > 0)
                {
                    rewardRows[i] = Instantiate(rewardRow, rewardParent);
                }

                int start = i * 2;
                int remainder = rewards.Length % 2;
                // Only the last row can be short. With an even count the remainder is 0, so every
                // row takes 2.
                int count = i >= rowAmount - 1 && remainder != 0 ? remainder : 2;

                var rewardDisplayValues = new RewardItemType[count];
                Array.Copy(rewards, start, rewardDisplayValues, 0, count);

                var isUsed = state == State.Used;
                var row = rewardRows[i];
                row.transform.SetSiblingIndex(0);
                row.Setup(rewardDisplayValues, isUsed);
            }
        }
    }
}

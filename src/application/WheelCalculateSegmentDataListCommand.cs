/*
 * Builds one WheelSegmentData per reward entry in the wheel config, keeping the config's order.
 * Each reward goes through CalculateAvailableRewardItemCommand and is paired with the entry's
 * rarity, and an empty config gives an empty list.
 */
using System.Collections.Generic;
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.application
{
    public class WheelCalculateSegmentDataListCommand : BaseCommand
    {
        public List<WheelSegmentData> Execute(BaseWheelConfig config)
        {
            var dataList = new List<WheelSegmentData>();

            var rewardConfigList = config.rewardConfig.ToList();
            foreach (var entryConfig in rewardConfigList)
            {
                // A fresh command is taken from the factory for each entry.
                var availableReward = _commandFactory
                    .Get<CalculateAvailableRewardItemCommand>()
                    .Execute(entryConfig.reward);

                dataList.Add(new WheelSegmentData
                {
                    reward = availableReward,
                    rarity = entryConfig.GetRarity()
                });
            }

            return dataList;
        }
    }
}

/*
 * Builds the wheel's segment list from a config, with one entry per configured reward. Each reward
 * is resolved through CalculateAvailabeGameplayRewardItemCommand against the round's results, and
 * the entry's rarity is copied over.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

using UnityEngine;


using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
public class GameplayWheelCalculateSegmentDataListCommand : BaseCommand
{
    #region ICommand implementation

    public List<WheelSegmentData> Execute(BaseWheelConfig config, GameplayResultsParameters gameplayResultsParameters)
    {
        var wheelRewardList = new List<WheelSegmentData>();
        ReadOnlyCollection<WheelEntryConfig> wheelEntriesConfig = config.rewardConfig.ToList();
        // Order is kept, so segment i always comes from config entry i.
        foreach (var wheelEntry in wheelEntriesConfig)
        {
	        var reward = _commandFactory.Get<CalculateAvailabeGameplayRewardItemCommand>().Execute(wheelEntry.reward, gameplayResultsParameters);
            wheelRewardList.Add(new WheelSegmentData {reward = reward, rarity = wheelEntry.GetRarity()});
        }
        return wheelRewardList;
    }
    #endregion
}
}

/*
 * Holds the set of timed rewards that are active for the current gameplay session and answers
 * queries about it. InitializeTimedRewardsGameplaySnapshotModelCommand refills the public list
 * when a level starts. UseTimedRewardCommand removes entries as they are spent, and round tracking
 * reads the booster flags.
 */
using System.Collections.Generic;
using fenlevio.application;
using fenlevio.gameplay;

namespace fenlevio.application
{
    public class TimedRewardsGameplaySnapshotModel : IInjectable, ITimedRewardStateProvider
    {
        public readonly List<TimedRewardType> availableRewards = new List<TimedRewardType>();

        #region ITimedRewardStateProvider implementation

        public List<TimedRewardType> GetActiveRewardTypes()
        {
            // Returns the backing list itself, not a copy, so any caller that modifies the result
            // changes the model.
            return availableRewards;
        }

        public bool HasAnyActiveReward()
        {
            return availableRewards.Count > 0;
        }

        public bool HasActiveRewardOfType(TimedRewardType rewardType)
        {
            return availableRewards.Contains(rewardType);
        }

        public bool HasActiveBoosterReward(BoostType boostType)
        {
            // A booster counts as free only if the reward type mapped to it is still in the list.
            TimedRewardType timedRewardType = TimedRewardTypeHelper.GetRewardTypeForBooster(boostType);
            return HasActiveRewardOfType(timedRewardType);
        }

        #endregion
    }
}

/*
 * Queries over active timed rewards: the list of active types, an any-active check, a per-type
 * check and a per-BoostType booster check.
 */
namespace fenlevio.application
{
    using System.Collections.Generic;
    using gameplay;

    public interface ITimedRewardStateProvider
    {
        List<TimedRewardType> GetActiveRewardTypes();
        bool HasAnyActiveReward();
        bool HasActiveRewardOfType(TimedRewardType rewardType);
        bool HasActiveBoosterReward(BoostType boostType);
    }
}

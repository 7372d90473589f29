/*
 * Read-only timed rewards inventory that gives an end time for each TimedRewardType.
 */
namespace fenlevio.application
{
    using System;

    public interface ITimedRewardsInventoryReadonly
    {
        DateTime GetRewardEndTime(TimedRewardType rewardType);
    }
}

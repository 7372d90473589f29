/*
 * Timed reward service that adds the remaining time per reward type to the inherited state
 * queries.
 */
namespace fenlevio.application
{
    using System;

    public interface ITimedRewardService : IInjectable, ITimedRewardStateProvider
    {
        TimeSpan GetRewardTimeRemaining(TimedRewardType rewardType);
    }
}

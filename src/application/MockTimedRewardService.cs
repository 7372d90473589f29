/*
 * Timed reward service that reports no rewards: remaining time is zero and every check returns
 * false. GetActiveRewardTypes returns null rather than an empty list, so callers that iterate its
 * result must handle null.
 */
using System;
using System.Collections.Generic;
using fenlevio.foundation;
using fenlevio.gameplay;

namespace fenlevio.application {
    public class MockTimedRewardService : ITimedRewardService, IInjectable, ITimedRewardStateProvider {
        public MockTimedRewardService() {
        }

        public TimeSpan GetRewardTimeRemaining(TimedRewardType rewardType) {
            return TimeSpan.Zero;
        }

        public List<TimedRewardType> GetActiveRewardTypes() {
            return null;
        }

        public bool HasAnyActiveReward() {
            return false;
        }

        public bool HasActiveRewardOfType(TimedRewardType rewardType) {
            return false;
        }

        public bool HasActiveBoosterReward(BoostType boostType) {
            return false;
        }
    }
}

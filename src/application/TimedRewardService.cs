/*
 * Answers timed reward queries from the user's inventory. A reward's remaining time is its stored
 * end time minus the monotonic current time, and every other query treats a reward as active only
 * when that time is strictly positive. Nothing is cached, so each call reads the inventory and the
 * clock again.
 */
using System;
using System.Collections.Generic;
using fenlevio.foundation;
using fenlevio.gameplay;

namespace fenlevio.application {
    public class TimedRewardService : ITimedRewardService, IInjectable, ITimedRewardStateProvider {
        [Inject] protected UserDataModel _userDataModel;
        [Inject] protected IDateTimeService _dateTimeService;

        /// <inheritdoc/>
        public TimeSpan GetRewardTimeRemaining(TimedRewardType rewardType) {
            IUserInventoryReadonly inventory = _userDataModel.GetInventory();
            // A missing inventory, or an end time equal to DateTime.MinValue, yields zero, and
            // zero counts as inactive.
            if (inventory != null) {
                DateTime endTime = inventory.GetTimedRewardsInventory().GetRewardEndTime(rewardType);

                if (endTime != DateTime.MinValue) {
                    DateTime now = _dateTimeService.Now(DateTimeType.Monotonic);
                    // After the end time this difference turns negative rather than stopping at
                    // zero. An end 90 seconds ahead gives 90 s, and an end 10 seconds past gives
                    // -10 s.
                    TimeSpan timeSpan = endTime - now;
                    return timeSpan;
                }
                return TimeSpan.Zero;
            }
            return TimeSpan.Zero;
        }

        /// <inheritdoc/>
        public List<TimedRewardType> GetActiveRewardTypes() {
            var ret = new List<TimedRewardType>();

            IEnumerable<TimedRewardType> allTimedRewardTypes = TimedRewardTypeHelper.GetAllTypes();
            // Types are returned in the order GetAllTypes yields them. An empty list means no
            // reward is active.
            foreach (TimedRewardType rewardType in allTimedRewardTypes) {
                TimeSpan timeRemaining = GetRewardTimeRemaining(rewardType);
                if (timeRemaining.TotalSeconds > 0.0) {
                    ret.Add(rewardType);
                }
            }

            return ret;
        }

        /// <inheritdoc/>
        public bool HasAnyActiveReward() {
            IEnumerable<TimedRewardType> allTimedRewardTypes = TimedRewardTypeHelper.GetAllTypes();
            // Stops at the first type with positive time left instead of building the full list.
            foreach (TimedRewardType rewardType in allTimedRewardTypes) {
                TimeSpan timeRemaining = GetRewardTimeRemaining(rewardType);
                if (timeRemaining.TotalSeconds > 0.0) {
                    return true;
                }
            }
            return false;
        }

        /// <inheritdoc/>
        public bool HasActiveRewardOfType(TimedRewardType rewardType) {
            TimeSpan timeRemaining = GetRewardTimeRemaining(rewardType);
            return timeRemaining.TotalSeconds > 0.0;
        }

        /// <inheritdoc/>
        public bool HasActiveBoosterReward(BoostType boostType) {
            // A booster counts as active when the timed reward type mapped to it has positive time
            // left.
            TimedRewardType rewardType = TimedRewardTypeHelper.GetRewardTypeForBooster(boostType);
            return HasActiveRewardOfType(rewardType);
        }
    }
}

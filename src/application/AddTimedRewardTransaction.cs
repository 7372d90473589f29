/*
 * Extends the end time of one timed reward by a fixed span, judged against the service's monotonic
 * clock, and writes it back under the reward's storage key.
 */
using System;

namespace fenlevio.application
{
    public class AddTimedRewardTransaction : BaseInventoryTransaction
    {
        private readonly TimedRewardType _reward;
        private readonly IDateTimeService _dateTimeService;
        private readonly TimeSpan _timeAdded;

        public AddTimedRewardTransaction(TimedRewardType reward, IDateTimeService dateTimeService, TimeSpan timeAdded
        )
        {
            _reward = reward;
            _dateTimeService = dateTimeService;
            _timeAdded = timeAdded;
        }

        public override void Execute(UserInventory inventory)
        {
            TimedRewardsInventory timedRewardsInventory = inventory.timedRewardsInventory;
            DateTime timerEndTime = timedRewardsInventory.GetRewardEndTime(_reward);
            DateTime nowUtc = _dateTimeService.Now(DateTimeType.Monotonic);
            // A running timer is extended from its end; an expired or unset one starts from now.
            // Adding 30 minutes turns an end 10 minutes away into 40 minutes away, and an end in
            // the past into now plus 30.
            bool hasTimerStarted = timerEndTime > nowUtc;
            DateTime newEndTime = hasTimerStarted ? timerEndTime.Add(_timeAdded) : nowUtc.Add(_timeAdded);
            string timedRewardKey = TimedRewardsInventory.GetStorageKey(_reward);
            timedRewardsInventory.rewardsEndTime[timedRewardKey] = newEndTime;
        }
    }
}

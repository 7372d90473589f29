/*
 * Rewards a watched ad wheel video by granting one spin ticket, counting the video toward today's
 * total and blocking the next spin for a configured number of seconds. The first video after the
 * counter is cleared also starts the daily reset window, measured in hours. With the double-spin
 * option the inventory keeps two spin slots: the new block time goes to the slot that is free, and
 * a slot still blocked is moved to the same time.
 */
using System;

namespace fenlevio.application
{
    public class AdWheelVideoRewardTransaction : BaseInventoryTransaction
    {
        private readonly int _blockNextSpinDuration;
        private readonly int _dailyResetDuration;
        private readonly IDateTimeService _dateTimeService;
        private readonly bool _hasDoubleAdwheelSpin;

        public AdWheelVideoRewardTransaction(IDateTimeService dateTimeService, int blockNextSpinDuration, int dailyResetDuration, bool hasDoubleAdwheelSpin)
        {
            _dateTimeService = dateTimeService;
            _blockNextSpinDuration = blockNextSpinDuration;
            _dailyResetDuration = dailyResetDuration;
            _hasDoubleAdwheelSpin = hasDoubleAdwheelSpin;
        }

        public override void Execute(UserInventory inventory)
        {
            inventory.adWheelInventory.spinTickets++;
            // Must run before the increment, so the zero check fires only for the first video
            // since the counter was cleared: a count of 0 starts the window, then becomes 1.
            CheckForDailyReset(inventory.adWheelInventory);
            inventory.adWheelInventory.videosWatchedToday++;

            DateTime now = _dateTimeService.Now(DateTimeType.Utc);
            DateTime nextSpinTime = now.AddSeconds(_blockNextSpinDuration);

            if (_hasDoubleAdwheelSpin)
            {
                DateTime nextSpinTimeFromInventory = inventory.adWheelInventory.nextSpinTime;
                DateTime nextSecondSpinTimeFromInventory = inventory.adWheelInventory.nextSecondSpinTime;

                // Example with a 600 s block: first slot expired and second still blocked, so both
                // become now+600; both expired, so only the first is set. Otherwise the second
                // slot takes now+600, and the first also moves when it is still in the future.
                if (nextSpinTimeFromInventory < now)
                {
                    inventory.adWheelInventory.nextSpinTime = nextSpinTime;
                    if (nextSecondSpinTimeFromInventory > now)
                    {
                        inventory.adWheelInventory.nextSecondSpinTime = nextSpinTime;
                    }
                }
                else
                {
                    inventory.adWheelInventory.nextSecondSpinTime = nextSpinTime;
                    if (nextSpinTimeFromInventory > now)
                    {
                        inventory.adWheelInventory.nextSpinTime = nextSpinTime;
                    }
                }
            }
            else
            {
                inventory.adWheelInventory.nextSpinTime = nextSpinTime;
                inventory.adWheelInventory.nextSecondSpinTime = nextSpinTime;
            }
        }

        private void CheckForDailyReset(AdWheelInventory adWheelInventory)
        {
            if (adWheelInventory.videosWatchedToday == 0)
            {
                DateTime now = _dateTimeService.Now(DateTimeType.Utc);
                adWheelInventory.nextDailyResetTime = now.AddHours(_dailyResetDuration);
            }
        }
    }
}

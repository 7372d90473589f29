/*
 * Test-build command that returns the ad wheel to a fresh state: its counters are cleared and its
 * timers set to now, so a spin and the daily reset are due at once. Spin tickets are left alone.
 */
using System;
using System.Diagnostics;

namespace fenlevio.application
{
    public class CI_AdWheelResetTransaction : BaseInventoryTransaction
    {
        private readonly IDateTimeService _dateTimeService;
        public CI_AdWheelResetTransaction(IDateTimeService dateTimeService)
        {
            _dateTimeService = dateTimeService;
        }

        public override void Execute(UserInventory inventory)
        {
            CI_Execute(inventory);
        }

        /// <summary>
        /// Calls to this method are dropped at compile time unless SPIRIT_BUBBLES_CI is defined, so
        /// Execute does nothing in other builds.
        /// </summary>
        [Conditional("SPIRIT_BUBBLES_CI")]
        private void CI_Execute(UserInventory inventory)
        {
            DateTime now = _dateTimeService.Now(DateTimeType.Utc);
            inventory.adWheelInventory.videosWatchedToday = 0;
            inventory.adWheelInventory.jackpotBarCounter = 0;
            inventory.adWheelInventory.jackpotsWonCounter = 0;
            inventory.adWheelInventory.nextSpinTime = now;
            inventory.adWheelInventory.nextSecondSpinTime = now;
            inventory.adWheelInventory.nextDailyResetTime = now;
        }
    }
}

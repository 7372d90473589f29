/*
 * Keeps a clock in the inventory that only moves forward, along with the last seen device and
 * server UTC times. The first run, detected by lastMonotonicTime still being DateTime.MinValue,
 * seeds the clock from device UTC. Later runs add the elapsed time reported by
 * MonotonicTimeHelper, never a negative amount. Server time is taken from the service when
 * available and otherwise carried forward by the same elapsed span.
 */
using System;

namespace fenlevio.application
{
    public class UpdateMonotonicTimeTransaction : BaseInventoryTransaction
    {
        private readonly IDateTimeService _dateTimeService;

        public UpdateMonotonicTimeTransaction(IDateTimeService dateTimeService)
        {
            _dateTimeService = dateTimeService;
        }

        public override void Execute(UserInventory inventory)
        {
            // DateTime.MinValue means no monotonic time has been stored yet.
            if (inventory.lastMonotonicTime == DateTime.MinValue)
            {
                InitializeMonotonicTime(inventory);
            }
            else
            {
                TimeSpan elapsed = MonotonicTimeHelper.GetElapsedSinceLastMonotonicTime(_dateTimeService, inventory);
                AdvanceMonotonicTime(inventory, elapsed);
                UpdateLastUtcTimes(inventory, elapsed);
            }
        }

        private void AdvanceMonotonicTime(UserInventory inventory, TimeSpan elapsed)
        {
            // If the local time changed, it's possible to get a negative elapsed time value
            if (elapsed.TotalSeconds < 0)
            {
                // Clamping keeps the stored time from moving backwards; if the device clock is set
                // back an hour, the stored time stays where it was.
                elapsed = TimeSpan.Zero;
            }

            inventory.lastMonotonicTime += elapsed;
        }

        private void UpdateLastUtcTimes(UserInventory inventory, TimeSpan elapsed)
        {
            inventory.lastDeviceUtcTime = _dateTimeService.Now(DateTimeType.Utc);
            if (_dateTimeService.IsServerTimeInitialized())
            {
                inventory.lastServerUtcTime = _dateTimeService.Now(DateTimeType.Server);
            }
            else if (inventory.lastServerUtcTime != DateTime.MinValue)
            {
                // Reached only when a server time was recorded earlier and the service has none
                // now; the stored value is then moved by the elapsed span passed in.
                inventory.lastServerUtcTime += elapsed;
            }
        }

        private void InitializeMonotonicTime(UserInventory inventory)
        {
            inventory.lastMonotonicTime = _dateTimeService.Now(DateTimeType.Utc);
            inventory.lastDeviceUtcTime = _dateTimeService.Now(DateTimeType.Utc);
            if (_dateTimeService.IsServerTimeInitialized())
            {
                inventory.lastServerUtcTime = _dateTimeService.Now(DateTimeType.Server);
            }
        }
    }
}

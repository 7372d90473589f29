using System;
using UnityEngine;

namespace fenlevio.application
{
  public static class MonotonicTimeHelper
  {
    public static DateTime GetMonotonicTime(IDateTimeService dateTimeService, UserDataModel userDataModel)
    {
      IUserInventoryReadonly inventory = userDataModel.GetInventory();
      if (inventory == null)
      {
        // Without inventory there are no stored references, so plain device UTC is returned.
        return dateTimeService.Now(DateTimeType.Utc);
      }
      
      // if lastMonotonicTime is not set, we need to initialize it to some value. I dont expect
      // this to happen too often, but it may happen on the first open of the game in which case
      // we just default to Now.Utc
      if (inventory.GetLastMonotonicTime() == DateTime.MinValue)
      {
        userDataModel.ModifyInventory(new UpdateMonotonicTimeTransaction(dateTimeService));
      }
      
      // Reads the same inventory object after the transaction above, so it assumes the
      // modification shows up through this reference.
      TimeSpan elapsedTimeSinceLastMonotonicMeasurement = GetElapsedSinceLastMonotonicTime(dateTimeService, inventory);
      
      // if elapsed is negative, it means the device time was edited back in time
      // since last measurement (on init) so we invalidate the original cached reference time
      // and create a new one
      if (elapsedTimeSinceLastMonotonicMeasurement.TotalSeconds < 0)
      {
        userDataModel.ModifyInventory(new UpdateMonotonicTimeTransaction(dateTimeService));
        // After a backward clock change the reference has just been reset to now, so zero elapsed
        // is used.
        elapsedTimeSinceLastMonotonicMeasurement = TimeSpan.Zero;
      }

      // lastMonotonicTime is a UTC DateTime by definition
      DateTime lastMonotonicTimeUtc = inventory.GetLastMonotonicTime();
      // Example: reference 10:00 UTC plus 90 s elapsed gives 10:01:30.
      DateTime nowUtc = lastMonotonicTimeUtc + elapsedTimeSinceLastMonotonicMeasurement;
      return nowUtc;
    }

    /// <summary>
    /// Prefers server-based elapsed time when both the live server time and a stored server
    /// reference exist; otherwise it falls back to the device UTC difference, which clock edits
    /// affect.
    /// </summary>
    public static TimeSpan GetElapsedSinceLastMonotonicTime(IDateTimeService dateTimeService,
      IUserInventoryReadonly inventory)
    {
      // if initialized, attempt to get how much time has elapsed since the last monotonic
      // time measurement (when the game last opened and received the server time)
      if (dateTimeService.IsServerTimeInitialized() &&
          inventory.GetLastServerUtcTime() != DateTime.MinValue)
      {
        DateTime lastMonotonicTimeBasedOnServerUtc = inventory.GetLastServerUtcTime();
        DateTime nowServerUtc = dateTimeService.Now(DateTimeType.Server);
        TimeSpan elapsedSinceLastMonotonicTime = nowServerUtc - lastMonotonicTimeBasedOnServerUtc;
        return elapsedSinceLastMonotonicTime;
      }
      
      DateTime lastMonotonicTimeBasedOnDeviceUtc = inventory.GetLastDeviceUtcTime();
      DateTime nowDeviceUtc = dateTimeService.Now(DateTimeType.Utc);
      TimeSpan fallbackElapsedSinceLastMonotonicTime = nowDeviceUtc - lastMonotonicTimeBasedOnDeviceUtc;
      return fallbackElapsedSinceLastMonotonicTime;
    }
  }
}

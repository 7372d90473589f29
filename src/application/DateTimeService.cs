/*
 * Supplies the current time as device UTC, device local, server or monotonic time. Server time is
 * extrapolated from the last server timestamp using Android's boot clock, which edits to the
 * device clock do not move. Monotonic time comes from MonotonicTimeHelper, which uses the user
 * inventory. Until SetServerTime runs, server time is the same as device UTC.
 */
using System;
using Alsanor.Foundation.Json;
using Alsanor.Services;
using static Alsanor.Services.SBS;
using UnityEngine;

namespace fenlevio.application
{
  public class DateTimeService : IDateTimeService
  {
    [Inject] protected UserDataModel _userDataModel;

    private bool _isServerTimeInitialized;
    private DateTime _timeOnServer;
    private long _monotonicTimeOnInit;

    public void SetServerTime(DateTime timeOnServer)
    {
      _timeOnServer = timeOnServer;
      // The boot clock is captured together with the server stamp, so later reads add only the
      // time that has passed since then.
      _monotonicTimeOnInit = GetMonotonicTimeInMilliseconds();
      _isServerTimeInitialized = true;

      // upon initializing the server time, update inventory's last monotonic time
      _userDataModel.ModifyInventory(new UpdateMonotonicTimeTransaction(this));
    }

    public bool IsServerTimeInitialized()
    {
      return _isServerTimeInitialized;
    }

    public DateTime Now(DateTimeType type)
    {
      switch (type)
      {
        case DateTimeType.Utc:
          return DateTime.UtcNow;
        case DateTimeType.Local:
          return DateTime.Now;
        case DateTimeType.Server:
          return GetServerTime();
        case DateTimeType.Monotonic:
          return GetMonotinicTime();
        default:
          SBDebug.LogError("Unknown dateType", type.ToString());
          return new DateTime();
      }
    }

    private DateTime GetMonotinicTime()
    {
      return MonotonicTimeHelper.GetMonotonicTime(this, _userDataModel);
    }

    private DateTime GetServerTime()
    {
      if (_isServerTimeInitialized)
      {
        long monotonicTimeNow = GetMonotonicTimeInMilliseconds();
        long timeSinceServerTime = monotonicTimeNow - _monotonicTimeOnInit;
        // A server stamp of 12:00:00 plus 90,000 elapsed ms gives 12:01:30.
        DateTime serverTimeNow = _timeOnServer.AddMilliseconds(timeSinceServerTime);
        return serverTimeNow;
      }

      // Before SetServerTime runs, server time falls back to device UTC.
      return DateTime.UtcNow;
    }

    private static long GetMonotonicTimeInMilliseconds()
    {
      // Calls Android's SystemClock.elapsedRealtime, which returns milliseconds since boot,
      // including time spent asleep.
      AndroidJavaClass systemClock = new AndroidJavaClass("android.os.SystemClock");
      long time = systemClock.CallStatic<long>("elapsedRealtime");
      return time;
    }
  }
}

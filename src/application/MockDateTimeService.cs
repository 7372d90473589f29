/*
 * Time source for tests, where local/UTC and server values are set directly. DateTime.MinValue
 * marks server time as not set.
 */
using System;

namespace fenlevio.application
{
  public class MockDateTimeService : IDateTimeService
  {
    private DateTime _now;
    private DateTime _serverNow = DateTime.MinValue;

    public void SetNow(DateTime now)
    {
      _now = now;
    }

    public void SetServerTime(DateTime timeOnServer)
    {
      _serverNow = timeOnServer;
    }

    public void UnsetServerTime()
    {
      _serverNow = DateTime.MinValue;
    }

    public bool IsServerTimeInitialized()
    {
      return _serverNow != DateTime.MinValue;
    }

    public DateTime Now(DateTimeType type)
    {
      // Every type other than Server, including Monotonic, returns the same set value.
      return type == DateTimeType.Server
        ? _serverNow
        : _now;
    }
  }
}

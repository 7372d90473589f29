/*
 * Download handler that records when data last arrived, so a caller can poll for an idle timeout
 * measured in seconds.
 */
using UnityEngine;
using UnityEngine.Networking;

namespace fenlevio.application
{
  public class TimeOutableDownloadHandler : DownloadHandlerScript
  {
    private readonly int _timeout;
    private float _lastResponseTime;

    public TimeOutableDownloadHandler(int timeout)
    {
      _timeout = timeout;
      _lastResponseTime = Time.realtimeSinceStartup;
    }

    public bool HasTimedOut()
    {
      var timeNow = Time.realtimeSinceStartup;
      // This measures idle time, not total time. With a timeout of 5 and the last chunk at 10.0s,
      // it reports true after 15.0s.
      return timeNow - _lastResponseTime > _timeout;
    }

    protected override bool ReceiveData(byte[] data, int dataLength)
    {
      _lastResponseTime = Time.realtimeSinceStartup;
      return base.ReceiveData(data, dataLength);
    }
  }
}

/*
 * Wraps a UnityWebRequest with an idle timeout. Send is a coroutine that polls every frame, aborts
 * once the handler has been quiet too long, and records failure on a timeout or a request error.
 */
using System.Collections;
using UnityEngine.Networking;

namespace fenlevio.application
{
  public class TimeoutableRequest
  {
    public enum RequestMethod { GET, POST }
    
    private readonly UnityWebRequest _request;

    private readonly TimeOutableDownloadHandler _handler;

    private bool _hasFailed;

    public TimeoutableRequest(string url, RequestMethod method = RequestMethod.GET, int timeout = 5)
    {
      _handler = new TimeOutableDownloadHandler(timeout);

      // The request disposes the timeout handler when the request itself is disposed.
      var request = new UnityWebRequest(url, method.ToString())
      {
        disposeDownloadHandlerOnDispose = true, downloadHandler = _handler
      };
      _request = request;
    }

    public IEnumerator Send()
    {
      _request.Send();
      while (!_request.isDone && !_hasFailed)
      {
        if (_handler.HasTimedOut())
        {
          _request.Abort();
          _hasFailed = true;
        }

        yield return null;
      }

      if (!string.IsNullOrEmpty(_request.error))
      {
        // A request error also marks failure, which covers cases the timeout check did not catch.
        _hasFailed = true;
      }

      yield return _request;
    }

    public bool HasFailed()
    {
      return _hasFailed;
    }

    public UnityWebRequest GetWebRequest()
    {
      return _request;
    }
  }
}

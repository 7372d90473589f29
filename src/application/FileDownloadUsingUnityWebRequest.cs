/*
 * Downloads a URL into memory by driving a UnityWebRequest from a coroutine that polls it once per
 * frame and reports one outcome through MarkResult: Success with the body in Bytes, or Fail,
 * Error, Timeout or Cancel. The request is kept in a field so that GetProgress and Cancel can
 * reach it while the coroutine runs, and DisposeRequest aborts and clears it on every exit path.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;
namespace fenlevio.application
{
	public class FileDownloadUsingUnityWebRequest : FileDownload
	{
		UnityWebRequest _webRequest;
		public FileDownloadUsingUnityWebRequest(string url, float timeout) : base(url, timeout) {}

		public override IEnumerator StartAndAwaitInternal()
		{
			var timeoutStart = Time.realtimeSinceStartup;

			try
			{
				_webRequest = UnityWebRequest.Get(url);
				_webRequest.Send();
			}
			catch (System.Exception ex)
			{
				SBDebug.LogError(ex, "Exception in UnityWebRequest");

				LastError = ex.ToString() + " " + ex.Message;
				MarkResult(DownloadResult.Error);

				DisposeRequest();
				yield break;
			}

			var progressBefore = 0f;

			// The null check matters because Cancel can dispose the request between frames.
			while (_webRequest != null && !_webRequest.isDone)
			{
				if (_isCancelled)
				{
					MarkResult(DownloadResult.Cancel);
					DisposeRequest();
					yield break;
				}

				var currentProgress = _webRequest.downloadProgress;
				var progressChanged = currentProgress != progressBefore;

				if (progressChanged)
				{
					timeoutStart = Time.realtimeSinceStartup;
					progressBefore = currentProgress;
				}
				else if (timeout > 0 && Time.realtimeSinceStartup - timeoutStart > timeout)
				{
					MarkResult(DownloadResult.Timeout);
					DisposeRequest();
					yield break;
				}

				yield return null;
			}

			if (_isCancelled || _webRequest == null)
			{
				MarkResult(DownloadResult.Cancel);
				DisposeRequest();
				yield break;
			}

			var responseCode = _webRequest.responseCode;
			var body = _webRequest.downloadHandler.data;
			var wwwError = _webRequest.error;

			if (_webRequest.isNetworkError)
			{
				LastError = wwwError;
				MarkResult(DownloadResult.Fail);
			}
			else if (responseCode >= 200 && responseCode < 400 && body != null && body.Length > 0)
			{
				Bytes = body;
				MarkResult(DownloadResult.Success);
			}
			else
			{
				LastError = "Status code " + responseCode + " " + wwwError;
				MarkResult(DownloadResult.Fail);
			}

			DisposeRequest();
		}

		public override float GetProgress()
		{
			if (_webRequest != null)
			{
				return _webRequest.downloadProgress;
			}

			return 0;
		}

		void DisposeRequest()
		{
			if (_webRequest != null)
			{
				_webRequest.Abort();
				_webRequest = null;
			}
		}

		public override void Cancel()
		{
			DisposeRequest();
			base.Cancel();
		}
	}
}

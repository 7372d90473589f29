/*
 * Polls one WWW request each frame until it is done, cancelled or past the timeout. Each way out
 * records one result and disposes the request, so after the coroutine ends no request is left in
 * _www.
 */
using System.Collections;
using UnityEngine;

namespace fenlevio.application
{
	/// <summary>
	/// Downloads through WWW; a download without any result after the timeout counts as timed
	/// out.
	/// </summary>
	public class FileDownloadUsingWWW : FileDownload
	{
		private WWW _www;

		public FileDownloadUsingWWW(string url, float timeout) : base(url, timeout) {}

		public override IEnumerator StartAndAwaitInternal()
		{
			// The timeout is counted from the start of this method and is not reset by progress,
			// so it limits the whole transfer.
			float timeoutStart = Time.realtimeSinceStartup;
			try
			{
				_www = new WWW(url);
			}
			catch (System.Exception ex)
			{
				SBDebug.LogError(ex, "Exception in WWW");
				LastError = ex.ToString() + " " + ex.Message;
				MarkResult(DownloadResult.Error);
				DisposeWWW();
				yield break;
			}

			while (_www != null && !_www.isDone)
			{
				if (_isCancelled)
				{
					MarkResult(DownloadResult.Cancel);
					DisposeWWW();
					yield break;
				}
				if (timeout > 0 && Time.realtimeSinceStartup - timeoutStart > timeout)
				{
					MarkResult(DownloadResult.Timeout);
					DisposeWWW();
					yield break;
				}
				yield return null;
			}

			// Cancel disposes _www and sets it to null, which ends the loop above; this check then
			// records Cancel and not a failure.
			if (_isCancelled || _www == null)
			{
				MarkResult(DownloadResult.Cancel);
				DisposeWWW();
				yield break;
			}

			if (!string.IsNullOrEmpty(_www.error))
			{
				LastError = _www.error;
				MarkResult(DownloadResult.Fail);
			}
			else if (_www.bytes != null && _www.bytes.Length > 0)
			{
				Bytes = _www.bytes;
				MarkResult(DownloadResult.Success);
			}
			else
			{
				// A finished request with no error but no bytes still counts as Fail.
				LastError = "Empty response";
				MarkResult(DownloadResult.Fail);
			}
			DisposeWWW();
		}

		public override float GetProgress()
		{
			// WWW progress is not read here, so the value is only 0 while running or 1 when done.
			return _www != null && _www.isDone ? 1f : 0f;
		}

		private void DisposeWWW()
		{
			if (_www != null)
			{
				_www.Dispose();
				_www = null;
			}
		}

		public override void Cancel()
		{
			// Disposing first sets _www to null, so the running coroutine leaves its loop on the
			// next frame and records Cancel.
			DisposeWWW();
			base.Cancel();
		}
	}
}

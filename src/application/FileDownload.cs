using System.Collections;
using UnityEngine;

namespace fenlevio.application
{
	/// <summary>
	/// One attempt at downloading a URL into memory. Subclasses do the transfer in
	/// StartAndAwaitInternal and record exactly one result through MarkResult; the timeout counts
	/// seconds without progress (zero or less: none).
	/// </summary>
	public abstract class FileDownload
	{
		public enum DownloadResult
		{
			None,
			Success,
			Fail,
			Timeout,
			Error,
			Cancel
		}

		public readonly string url;
		protected readonly float timeout;
		protected bool _isCancelled;

		private float _startTime;
		private float _endTime;
		private bool _isFinished;

		public DownloadResult Result { get; private set; }
		public string LastError { get; protected set; }
		public byte[] Bytes { get; protected set; }

		protected FileDownload(string url, float timeout)
		{
			this.url = url;
			this.timeout = timeout;
			Result = DownloadResult.None;
			LastError = string.Empty;
		}

		public IEnumerator StartAndAwait()
		{
			_startTime = Time.realtimeSinceStartup;
			_isFinished = false;
			yield return StartAndAwaitInternal();
			if (Result == DownloadResult.None)
			{
				MarkResult(_isCancelled ? DownloadResult.Cancel : DownloadResult.Error);
			}
		}

		public abstract IEnumerator StartAndAwaitInternal();

		public abstract float GetProgress();

		public virtual void Cancel()
		{
			_isCancelled = true;
		}

		/// <summary>
		/// Seconds from the start to the result, or to now while still running.
		/// </summary>
		public float GetDuration()
		{
			return (_isFinished ? _endTime : Time.realtimeSinceStartup) - _startTime;
		}

		protected void MarkResult(DownloadResult result)
		{
			Result = result;
			_endTime = Time.realtimeSinceStartup;
			_isFinished = true;
		}
	}
}

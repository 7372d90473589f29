using UnityEngine;

namespace fenlevio
{
	/// <summary>
	/// Waits the given real seconds (unaffected by Time.timeScale). The wait starts when a
	/// coroutine first yields it and resets when it ends, so one instance can be yielded again
	/// and again; SetDuration changes the length of the next wait.
	/// </summary>
	public class ReusableWaitForSecondsRealtime : CustomYieldInstruction
	{
		private float _duration;
		private float _waitUntilTime = -1f;

		public ReusableWaitForSecondsRealtime(float duration)
		{
			_duration = duration;
		}

		public void SetDuration(float duration)
		{
			_duration = duration;
		}

		public override bool keepWaiting
		{
			get
			{
				if (_waitUntilTime < 0f)
				{
					_waitUntilTime = Time.realtimeSinceStartup + _duration;
				}
				bool isWaiting = Time.realtimeSinceStartup < _waitUntilTime;
				if (!isWaiting)
				{
					_waitUntilTime = -1f;
				}
				return isWaiting;
			}
		}
	}
}

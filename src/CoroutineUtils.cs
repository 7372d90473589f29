/*
 * Real-time waits for Unity coroutines, measured with Time.realtimeSinceStartup so Time.timeScale
 * does not affect them, plus an enum of audio groups. The iterator yields one frame at a time
 * until the time has passed, and the yield instruction makes the same check in keepWaiting.
 */
using System.Collections;
using UnityEngine;

public static class CoroutineUtils
{
	public static IEnumerator WaitForSecondsRealtime(float time)
	{
		float start = Time.realtimeSinceStartup;
		while (Time.realtimeSinceStartup < start + time)
		{
			yield return null;
		}
	}
}

public class WaitForSecondsRealtime : CustomYieldInstruction
{
	float _waitDuration;
	float _stopTime;
	bool _isStarted;

	public WaitForSecondsRealtime(float duration)
	{
		this._waitDuration = duration;
	}

	public override bool keepWaiting
	{
		get
		{
			if(!_isStarted)
			{
				// The stop time is fixed on the first poll, not in the constructor, so the wait
				// counts from when the instruction is first yielded; resetting _isStarted once
				// done lets the same instance be yielded again.
				_stopTime = Time.realtimeSinceStartup + _waitDuration;
				_isStarted = true;
			}

			bool hasPassedStopTime = Time.realtimeSinceStartup >= _stopTime;

			// Allows us to restart the timer again
			if(hasPassedStopTime)
			{
				_isStarted = false;
			}

			return !hasPassedStopTime;
		}
	}
}

public enum AudioGroup
{
	Master,
	Music,
    SFX,
    Voice,
}

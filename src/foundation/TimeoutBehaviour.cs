using System;
using System.Collections;
using UnityEngine;

namespace fenlevio.application
{
	/// <summary>
	/// Calls back once when something has taken longer than a given time (in real seconds),
	/// unless StopTimeoutRoutine comes first. The callback receives the time waited.
	/// </summary>
	public class TimeoutBehaviour : MonoBehaviour
	{
		private Coroutine _timeoutRoutine;

		public void StartTimeoutRoutine(float timeoutInSeconds, Action<float> onTimeout)
		{
			StopTimeoutRoutine();
			_timeoutRoutine = StartCoroutine(TimeoutRoutine(timeoutInSeconds, onTimeout));
		}

		public void StopTimeoutRoutine()
		{
			if (_timeoutRoutine != null)
			{
				StopCoroutine(_timeoutRoutine);
				_timeoutRoutine = null;
			}
		}

		private IEnumerator TimeoutRoutine(float timeoutInSeconds, Action<float> onTimeout)
		{
			float startTime = Time.realtimeSinceStartup;
			while (Time.realtimeSinceStartup - startTime < timeoutInSeconds)
			{
				yield return null;
			}
			_timeoutRoutine = null;
			if (onTimeout != null)
			{
				onTimeout(Time.realtimeSinceStartup - startTime);
			}
		}
	}
}

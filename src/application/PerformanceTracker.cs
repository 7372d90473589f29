using System.Collections.Generic;
using UnityEngine;

namespace fenlevio.application
{
	/// <summary>
	/// What a performance measurement is about: an action name plus either a parameter or a
	/// level id.
	/// </summary>
	public class PerformanceTrackerData
	{
		public readonly string action;
		public readonly string parameter;
		public readonly int level;

		private PerformanceTrackerData(string action, string parameter, int level)
		{
			this.action = action;
			this.parameter = parameter;
			this.level = level;
		}

		public static PerformanceTrackerData WithParameter(string action, string parameter)
		{
			return new PerformanceTrackerData(action, parameter, 0);
		}

		public static PerformanceTrackerData WithLevel(string action, int level)
		{
			return new PerformanceTrackerData(action, string.Empty, level);
		}
	}

	/// <summary>
	/// A finished measurement: real time taken, frames rendered and the frame rate over it. A
	/// run the app was paused in, or that took no time, is invalid.
	/// </summary>
	public class PerformanceTrackerResult
	{
		public PerformanceTrackerData data;
		public float durationSeconds;
		public int frames;
		public float averageFps;
		public bool wasInvalid;

		public void AddParametersToTrackingCall(Dictionary<string, object> dict)
		{
			dict["action"] = data.action;
			dict["param"] = data.parameter;
			dict["lvl"] = data.level;
			dict["dur"] = Mathf.RoundToInt(durationSeconds * 1000);
			dict["frames"] = frames;
			dict["fps"] = averageFps;
		}
	}

	/// <summary>
	/// Measures from Run to StopTracker on the real-time clock and the frame counter.
	/// </summary>
	public class PerformanceTracker
	{
		private readonly PerformanceTrackerData _data;
		private readonly float _startTime;
		private readonly int _startFrame;
		private bool _isStopped;

		private PerformanceTracker(PerformanceTrackerData data)
		{
			_data = data;
			_startTime = Time.realtimeSinceStartup;
			_startFrame = Time.frameCount;
		}

		public static PerformanceTracker Run(PerformanceTrackerData data)
		{
			return new PerformanceTracker(data);
		}

		public PerformanceTrackerResult StopTracker()
		{
			PerformanceTrackerResult result = new PerformanceTrackerResult();
			result.data = _data;
			result.durationSeconds = Time.realtimeSinceStartup - _startTime;
			result.frames = Time.frameCount - _startFrame;
			result.averageFps = result.durationSeconds > 0f ? result.frames / result.durationSeconds : 0f;
			result.wasInvalid = _isStopped || result.durationSeconds <= 0f;
			_isStopped = true;
			return result;
		}
	}
}

using UnityEngine;
using Alsanor.Signals;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
	/// <summary>
	/// The gameplay tick: dispatches Update and LateUpdate with the scaled frame time while the
	/// game runs, and UnscaledUpdate every frame. Pausing stops time (timeScale 0), slow motion
	/// slows it for chain reactions. It stays still until the pause state first sets it running,
	/// so nothing ticks while the level is still being built.
	/// </summary>
	public class UpdateEngine : BaseEngine, IUpdateEngine
	{
		/// <summary>
		/// Time scale while a chain reaction plays in slow motion.
		/// </summary>
		public float slowMoTimeScale = 0.3f;

		private bool _isRunning;
		private bool _isSlowMo;

		public Signal<float> UpdateSignal { get; private set; }
		public Signal<float> UnscaledUpdateSignal { get; private set; }
		public Signal<float> LateUpdateSignal { get; private set; }
		public Signal<bool> ApplicationPauseSignal { get; private set; }

		public UpdateEngine()
		{
			UpdateSignal = new Signal<float>();
			UnscaledUpdateSignal = new Signal<float>();
			LateUpdateSignal = new Signal<float>();
			ApplicationPauseSignal = new Signal<bool>();
		}

		public void SetRunningState(bool runningState)
		{
			_isRunning = runningState;
			ApplyTimeScale();
		}

		public void SetSlowMoState(bool sloMoState)
		{
			_isSlowMo = sloMoState;
			ApplyTimeScale();
		}

		private void ApplyTimeScale()
		{
			if (!_isRunning)
			{
				Time.timeScale = 0f;
			}
			else
			{
				Time.timeScale = _isSlowMo ? slowMoTimeScale : 1f;
			}
		}

		private void Update()
		{
			if (_isRunning)
			{
				UpdateSignal.Dispatch(Time.deltaTime);
			}

			UnscaledUpdateSignal.Dispatch(Time.unscaledDeltaTime);
		}

		private void LateUpdate()
		{
			if (_isRunning)
			{
				LateUpdateSignal.Dispatch(Time.deltaTime);
			}
		}

		private void OnApplicationPause(bool isPaused)
		{
			ApplicationPauseSignal.Dispatch(isPaused);
		}
	}
}

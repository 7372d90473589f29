using System;
using UnityEngine;
using fenlevio.foundation;
using TMPro;
using Alsanor.Signals;
using fenlevio.city;

namespace fenlevio.application
{
	public class CountdownTimerBehaviour : MonoBehaviour
	{
		public TextMeshProUGUI countdownLabel;
		public ProgressBarBehaviour progressBar;

		//  SIGNALS
		public readonly Signal onTimeoutSignal = new Signal();

		// the time left until the timer runs out
		private TimeSpan _remainingTime = new TimeSpan();

		// the total time is needed to compute the progress fill
		private TimeSpan _totalTime = new TimeSpan();
		private ITimerServiceEngine _timerServiceEngine;

		/// <summary>
		/// totalTime defaults to zero, so any caller that sets a progressBar must pass a total, or
		/// the fill divides by zero.
		/// </summary>
		public void Setup(TimeSpan remainingTime, ITimerServiceEngine timerServiceEngine, TimeSpan totalTime = new TimeSpan())
		{
			_remainingTime = remainingTime;
			_timerServiceEngine = timerServiceEngine;
			_totalTime = totalTime;

			_timerServiceEngine.perSecondUpdateSignal.AddListener(TimerTick);

			// Ticks once right away, so the label shows at once. This also takes one second off
			// the remaining time immediately.
			TimerTick();
		}

		private void StopCounting()
		{
			if (_timerServiceEngine != null)
			{
				_timerServiceEngine.perSecondUpdateSignal.RemoveListener(TimerTick);
				// Cleared so that StopCounting can run again from OnDestroy without doing
				// anything.
				_timerServiceEngine = null;
			}
		}

		private void OnDestroy()
		{
			StopCounting();
		}

		private void TimerTick()
		{
			// decrement the remaining time by one second
			_remainingTime = _remainingTime.Subtract(new TimeSpan(0, 0, 0, 1));

			// Reaching zero or below ends the timer. The label is not updated for the final tick.
			if (_remainingTime.TotalSeconds <= 0)
			{
				// we are done counting, so unregister from the update signal and notify listeners
				StopCounting();

				onTimeoutSignal.Dispatch();
			}
			else
			{
				UpdateLabel(_remainingTime);
			}
		}

		private void UpdateLabel(TimeSpan remainingSpan)
		{
			countdownLabel.text = remainingSpan.ToLabelText();

			if (progressBar != null)
			{
				// Fraction remaining, for example 30 seconds left of 120 gives 0.25.
				var progress = (float)_remainingTime.TotalSeconds / (float)_totalTime.TotalSeconds;
				progressBar.SetProgressFill(progress);
			}
		}
	}
}

/*
 * Unity panel that counts down to the coffee rush end time. Setup must run first: it stores the
 * date service and end time, binds the info button signal and enables counting, and until then
 * Update does nothing. Each frame the remaining time is monotonic now subtracted from the end.
 * Once that goes negative, counting stops and timeIsUpSignal fires a single time.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Signals;

namespace fenlevio.application
{
	public class CoffeeRushTimerPanel : MonoBehaviour
	{
		public Button showInfoButton;
		public TextMeshProUGUI timerLabel;
		
		private IDateTimeService _dateTimeService;
		private DateTime _endTime;
		private bool _shouldCountDown;

		public readonly ButtonSignal showCoffeeRushInfoSignal = new ButtonSignal();
		public readonly Signal timeIsUpSignal = new Signal();

		public void Setup(ICoffeeRushProgress coffeeRushProgress, IDateTimeService dateTimeService)
		{
			_dateTimeService = dateTimeService;
			_endTime = coffeeRushProgress.GetTimeOfCoffeeRushEnd();
			showCoffeeRushInfoSignal.BindToButton(showInfoButton);
			_shouldCountDown = true;
		}

		protected void Update()
		{
			if (_shouldCountDown)
			{
				var now = _dateTimeService.Now(DateTimeType.Monotonic);
				var timeRemaining = _endTime - now;
				UpdateTimerLabel(timeRemaining);
			}
		}

		private void UpdateTimerLabel(TimeSpan timeRemaining)
		{
			// A negative remainder stops the countdown, but the label is still written for this
			// last frame.
			if (timeRemaining.TotalMilliseconds < 0)
			{
				OnTimerOver();
			}

			var timerText = timeRemaining.ToLabelText(TimeSpanExtensions.ForceLevel.Hours);
			timerLabel.text = timerText;
		}

		private void OnTimerOver()
		{
			_shouldCountDown = false;
			timeIsUpSignal.Dispatch();
		}
	}
}

/*
 * Shows a daily challenge countdown. Setup computes the time left from the local current time to
 * the refresh time. UpdateTimerLabel formats the span with hours forced, clamps negative spans to
 * zero, switches to the low-time color under ten minutes, and writes text and color only when they
 * change.
 */
using TMPro;
using System;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.foundation;
using Alsanor.Signals;
using fenlevio.application;

namespace fenlevio.city
{
	public class DailyChallengeTimerPanel : MonoBehaviour
	{
		public Signal timeUpSignal = new Signal();

		public TextMeshProUGUI timerLabel;

		public Color standardColor = Color.white;
		public Color lowTimeColor = Color.red;

		private string _timerTextDisplayed;
		private Color _timerColorDisplayed;

		public void Setup(application.IDateTimeService dateTimeService, DateTime refreshTime){
			timerLabel.color = Color.white;

			var nowTime = dateTimeService.Now(global::fenlevio.application.DateTimeType.Local);
			UpdateTimerLabel(refreshTime.Subtract(nowTime));
		}

		public void UpdateTimerLabel(TimeSpan timeRemaining) {
			// labels and colors
			string labelText = string.Empty;
			var color = standardColor;

			if (timeRemaining.TotalMilliseconds < 0)
			{
				timeRemaining = new TimeSpan(0, 0, 0);
				color = lowTimeColor;
			}
			else if (timeRemaining.TotalMinutes < 10){
				color = lowTimeColor;
			}

			labelText = timeRemaining.ToLabelText(TimeSpanExtensions.ForceLevel.Hours);

			// only update the text when the text has changed, avoids reallocations
			if (labelText != _timerTextDisplayed)
			{
				timerLabel.text = labelText;
				_timerTextDisplayed = labelText;
			}

			// only update the color when the color has changed
			if (color != _timerColorDisplayed)
			{
				timerLabel.color = color;
				_timerColorDisplayed = color;
			}
		}
	}
}

/*
 * Formats a TimeSpan as a countdown label. GetTemplateString picks a pattern by ForceLevel, and
 * ToLabelText fills it with floored total hours, minutes and seconds plus the minute and second
 * components. AreWholeSecondsEqualTo compares floored total seconds.
 */
using System;
using UnityEngine;

namespace fenlevio
{
	public static class TimeSpanExtensions
	{
		public enum ForceLevel
		{
			None,
			Hours,
			Minutes,
			Seconds
		}

		public static string ToLabelText(this TimeSpan timeRemaining, ForceLevel forceLevel = ForceLevel.None)
		{
			string templateString = GetTemplateString(timeRemaining, forceLevel);

			if (timeRemaining.TotalSeconds > 0)
			{
				int hours = Mathf.FloorToInt((float)timeRemaining.TotalHours);
				int minutes = Mathf.FloorToInt((float)timeRemaining.TotalMinutes);
				int seconds = Mathf.FloorToInt((float)timeRemaining.TotalSeconds);
				// Placeholders: {0} total hours, {1} total minutes, {2} total seconds, {3} minute
				// component, {4} second component. Example: 1h 5m 7s with None gives 01:05:07.
				return String.Format(templateString, hours, minutes, seconds, timeRemaining.Minutes, timeRemaining.Seconds);
			}
			// Zero or negative spans print zeros, such as 00:00.
			return String.Format(templateString, 0, 0, 0, 0, 0, 0);
		}

		public static bool AreWholeSecondsEqualTo(this TimeSpan self, TimeSpan other)
		{
			// Values are cast to float and then floored, so 2.1s and 2.9s compare equal, and -0.5s
			// floors to -1.
			int selfSeconds = Mathf.FloorToInt((float)self.TotalSeconds);
			int otherSeconds = Mathf.FloorToInt((float)other.TotalSeconds);

			return selfSeconds == otherSeconds;
		}

		private static string GetTemplateString(TimeSpan timeRemaining, ForceLevel forceLevel)
		{
			switch (forceLevel)
			{
				case ForceLevel.None:
					// Uses the Hours component, not total hours. So 5m 7s gives 05:07, and exactly
					// one day also takes the minutes pattern, giving 1440:00.
					return timeRemaining.Hours <= 0 ? "{1:D2}:{4:D2}" : "{0:D2}:{3:D2}:{4:D2}";
				case ForceLevel.Hours:
					return "{0:D2}:{3:D2}:{4:D2}";
				case ForceLevel.Minutes:
					return "{1:D2}:{4:D2}";
				case ForceLevel.Seconds:
					return "{2:D2}";
				default:
					SBDebug.LogWarning("Unsupported timer text force level", forceLevel.ToString());
					return "{0:D2}:{3:D2}:{4:D2}";
			}
		}
	}
}

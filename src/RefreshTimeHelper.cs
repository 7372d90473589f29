/*
 * Computes the next occurrence of a set hour and minute after a given moment; for example, with
 * the time at 14:30 and a refresh at 09:00, it returns 09:00 the following day.
 */
using System;

namespace fenlevio
{
	public static class RefreshTimeHelper
	{
		public static DateTime NextRefreshTime(DateTime currentTime, int refreshTimeHour, int refreshTimeMinute = 0)
		{
			DateTime nextRefreshDay = new DateTime(currentTime.Year, currentTime.Month, currentTime.Day, refreshTimeHour, refreshTimeMinute, 0);

			if (nextRefreshDay <= currentTime)
			{
				nextRefreshDay = nextRefreshDay.AddDays(1);
			}

			return nextRefreshDay;
		}
	}
}

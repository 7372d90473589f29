/*
 * Serializable wheel settings extending the base wheel config with spin blocking, a daily ad cap
 * and its reset period.
 */
using System;

namespace fenlevio.application
{
	[Serializable]
	public class AdWheelConfig : BaseWheelConfig
	{
		public int secondSpinIndex = 1;
		public int blockNextSpinDurationInSeconds = 10 * Constants.SECONDS_PER_MINUTE;
		public int maxAdsPerDay = 5;
		public int dailyResetDurationInHours = Constants.HOURS_PER_DAY;
	}
}

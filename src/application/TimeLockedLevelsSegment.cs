/*
 * Serializable time-lock data: a segment pairs an absolute Unix unlock time in seconds with the
 * node path of its starting monument, and the cadence holds the start, city range, monument stride
 * and spacing used to generate segments on a schedule.
 */
using System;

namespace fenlevio.application
{
	[Serializable]
	public class TimeLockedLevelsSegment
	{
		public long unlockUnixTimestamp;
		public city.NodePath startingMonument;
	}

	[Serializable]
	public class TimeLockedLevelsCadence
	{
		public bool isEnabled;
		public long startUnixTimestamp = 1547821801L; // 18th of January 2019 2:30 pm +0:00 GMT
		public int startCity = 20;
		public int lastCity = 999;
		/// <summary>
		/// Values at or below 0 or above 6 are replaced by 6 where segments are computed.
		/// </summary>
		public int strideBetweenMonuments = 1;
		public long timeBetweenMonuments = 7 * 24 * 60 * 60; // 7 days
		public long timeBetweenCities = 6 * 7 * 24 * 60 * 60; // 6 weeks
	}
}

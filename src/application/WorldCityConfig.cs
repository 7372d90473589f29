/*
 * Serializable record of one city's index, ids, cityLocaKey and mainBranchUnlockedLevelCount.
 */
using System;

namespace fenlevio.application
{
	[Serializable]
	public class WorldCityConfig
	{
		public int cityIndex;
		public string cityId;
		public string cityLocaKey;
		public string companionId;
		public int mainBranchUnlockedLevelCount;
	}
}

/*
 * Maps a level tier number onto one of three configured balancing values.
 */
using System;

namespace fenlevio.application
{
	[Serializable]
	public class SegmentedLevelTierBalancingConfig : IConfig
	{
		public int tier1Balancing;
		public int tier2Balancing;
		public int tier3Balancing;

		public int GetBalancingForTier(int tier)
		{
			// Tier at or below 1 uses tier1, exactly 2 uses tier2, and 3 or more use tier3; e.g. 0
			// gives tier1 and 7 gives tier3.
			if (tier <= 1)
			{
				return tier1Balancing;
			}
			else if (tier <= 2)
			{
				return tier2Balancing;
			}

			return tier3Balancing;
		}
	}
}

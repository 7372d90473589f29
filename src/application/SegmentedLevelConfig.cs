/*
 * Serializable data that groups segmented level configs by objective. Each config builds its
 * higher-tier level names by appending extension strings to the tier-1 name and stores the reward
 * stats for each tier.
 */
using System;
using System.Collections.Generic;
using fenlevio.city.config;
using fenlevio.gameplay.config;

namespace fenlevio.application
{
	[Serializable]
    public class SegmentedLevelsOfObjective
    {
	    public ObjectiveType objectiveType;
	    public List<SegmentedLevelConfig> segmentedLevelConfigs = new List<SegmentedLevelConfig>();
    }
	
	[Serializable]
	public class SegmentedLevelConfig
	{
		public string segmentedLevelTier1;
		public string tier2Extension;
		public string tier3Extension;
		public LevelStatsForRewardsComputation levelStatsTier1;
		public LevelStatsForRewardsComputation levelStatsTier2;
		public LevelStatsForRewardsComputation levelStatsTier3;

		/// <summary>
		/// Extensions accumulate, so with a tier-1 name "A" and extensions "B" and "C", tier 3
		/// gives "ABC". Tiers below 1 fall back to tier 1 and tiers above 3 to tier 3.
		/// </summary>
		public string GetSegmentedLevelForTier(int tier)
		{
			if (tier <= 1)
				return segmentedLevelTier1;
			else if (tier == 2)
				return segmentedLevelTier1 + tier2Extension;
			else //tier is 3 or higher
				return segmentedLevelTier1 + tier2Extension + tier3Extension;
		}

		public PowerUpType GetPowerUpType()
		{
			// Reads the power-up from the tier-1 name only, so the tier extensions never change
			// it.
			return PowerUpTypeHelper.GetPowerUpTypeInSegmentedLevelName(segmentedLevelTier1);
		}

		/// <summary>
		/// Clamps the tier the same way as GetSegmentedLevelForTier.
		/// </summary>
		public LevelStatsForRewardsComputation GetLevelStatsForTier(int tier)
		{
			if (tier <= 1)
				return levelStatsTier1;
			else if(tier == 2)
				return levelStatsTier2;
			else //tier is 3 or higher
				return levelStatsTier3;
		}
	}
}

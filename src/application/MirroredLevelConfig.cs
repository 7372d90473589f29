/*
 * Serializable data for mirrored levels: each config holds a list of tiers, and each tier names a
 * level definition, a power-up type and the stats used for reward computation.
 */
using System;
using System.Collections.Generic;

namespace fenlevio.application
{
    [Serializable]
    public class MirroredLevelConfig
    {
        public List<MirroredLevelTierConfig> mirroredLevelTiers = new List<MirroredLevelTierConfig>();
    }

    [Serializable]
    public class MirroredLevelTierConfig
    {
        public string levelDefinitionName;
        public gameplay.config.PowerUpType powerUpType;
        public city.config.LevelStatsForRewardsComputation levelStats = new city.config.LevelStatsForRewardsComputation();
    }
}

using System;
using System.Collections.Generic;
using fenlevio.gameplay.config;

namespace fenlevio.city.config
{
    /// <summary>
    /// One tier of a level node: the level to play, the builder it may hold and how its resource
    /// rewards are worked out.
    /// </summary>
    [Serializable]
    public class LevelTierConfig
    {
        public string levelDefinitionName;
        public bool isMirrored;
        public PowerUpType powerUpType;
        public BuilderTierConfig builder;
        public List<TutorialName> tutorials = new List<TutorialName>();
        public LevelStatsForRewardsComputation levelStats = new LevelStatsForRewardsComputation();
        public ResourceRewards resourceRewardOverrides = new ResourceRewards();
    }
}

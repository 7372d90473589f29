using System;
using System.Collections.Generic;
using fenlevio.gameplay.config;

namespace fenlevio.city.config
{
    /// <summary>
    /// Level figures the resource rewards per dropped bubble are computed from. The top-3 list is
    /// sorted by average count, most frequent color group first.
    /// </summary>
    [Serializable]
    public class LevelStatsForRewardsComputation
    {
        public int colorGroups;
        public int movesForLevel;
        public List<ColorGroupAverageCount> top3sortedColorGroupAverageCounts = new List<ColorGroupAverageCount>();
    }

    [Serializable]
    public class ColorGroupAverageCount
    {
        public ColorGroup colorGroup;
        public float averageCount;
    }
}

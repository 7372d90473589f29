using System;
using System.Collections.Generic;

namespace fenlevio.city.config
{
    /// <summary>
    /// A level node on the map: its path, the gameplay background and one entry per tier (tier 1 is
    /// tiers[0]).
    /// </summary>
    [Serializable]
    public class LevelNodeConfig
    {
        public NodePath path;
        public string backgroundId;
        public List<LevelTierConfig> tiers = new List<LevelTierConfig>();
    }
}

using System;

namespace fenlevio.city.config
{
    /// <summary>
    /// A builder won on a level tier, and the building it works on. Type None means no builder.
    /// </summary>
    [Serializable]
    public class BuilderTierConfig
    {
        public BuildingType type;
        public NodePath buildingPath;
    }
}

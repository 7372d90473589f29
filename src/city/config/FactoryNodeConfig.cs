using System;
using System.Collections.Generic;

namespace fenlevio.city.config
{
    /// <summary>
    /// A factory is built with builders and then produces one of resourceOptions over time; with
    /// more than one option the player picks.
    /// </summary>
    [Serializable]
    public class FactoryNodeConfig : BaseCityNodeConfig, IBuildersDependentConfig
    {
        public List<Resource.Type> resourceOptions = new List<Resource.Type>();
        public List<BuilderLocation> builders = new List<BuilderLocation>();

        public List<BuilderLocation> GetBuilders()
        {
            return builders;
        }

        public BuildingType GetBuilderType()
        {
            return BuildingType.Factory;
        }
    }
}

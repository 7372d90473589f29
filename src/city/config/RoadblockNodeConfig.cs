using System;
using System.Collections.Generic;

namespace fenlevio.city.config
{
    /// <summary>
    /// A roadblock is cleared once all its builders are collected. name is its loca key, and the
    /// trivia key is name + "_trivia".
    /// </summary>
    [Serializable]
    public class RoadblockNodeConfig : BaseCityNodeConfig, ITriviaNodeConfig, IBuildersDependentConfig
    {
        public string name;
        public List<BuilderLocation> builders = new List<BuilderLocation>();

        public string GetTriviaKey()
        {
            return name + "_trivia";
        }

        public List<BuilderLocation> GetBuilders()
        {
            return builders;
        }

        public BuildingType GetBuilderType()
        {
            return BuildingType.Roadblock;
        }
    }
}

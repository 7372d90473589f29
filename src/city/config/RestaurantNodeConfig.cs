/*
 * Config data for one restaurant node. The getters expose its builder list and building type
 * through IBuildersDependentConfig, and wrap its reward list in a ResourceCollection.
 */
using System;
using System.Collections.Generic;

namespace fenlevio.city.config
{
    /// <summary>
    /// A restaurant is built with builders and pays out coins and resources once.
    /// </summary>
    [Serializable]
    public class RestaurantNodeConfig : BaseCityNodeConfig, IBuildersDependentConfig
    {
        public string name;
        public int coinsReward;
        public List<Resource> resourceRewards = new List<Resource>();
        public List<BuilderLocation> builders = new List<BuilderLocation>();

        public ResourceCollection GetResourceRewards()
        {
            // Builds a new collection from the list on each call.
            return new ResourceCollection(resourceRewards);
        }

        public List<BuilderLocation> GetBuilders()
        {
            return builders;
        }

        public BuildingType GetBuilderType()
        {
            return BuildingType.Restaurant;
        }
    }
}

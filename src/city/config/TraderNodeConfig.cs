using System;
using System.Collections.Generic;

namespace fenlevio.city.config
{
    /// <summary>
    /// A trader swaps the requested coins and resources for the rewarded ones, once.
    /// </summary>
    [Serializable]
    public class TraderNodeConfig : BaseCityNodeConfig
    {
        public int coinsRequest;
        public List<Resource> resourceRequest = new List<Resource>();
        public int coinsReward;
        public List<Resource> resourceReward = new List<Resource>();
        public List<Boost> boostRewards = new List<Boost>();

        public ResourceCollection GetResourceRequest()
        {
            return new ResourceCollection(resourceRequest);
        }

        public ResourceCollection GetResourceReward()
        {
            return new ResourceCollection(resourceReward);
        }
    }
}

/*
 * Applies a trader deal once per trader node. It builds a new building progress that records the
 * trader's requested resources as spent and its reward as earned, then stores it for that node in
 * the node's city.
 */
using UnityEngine;
using fenlevio.application;
using fenlevio.city.config;

namespace fenlevio.city
{
    public class ProcessTraderDealResourcesTransaction : BaseCityProgressTransaction
    {
        private NodePath _nodePath;
        private readonly TraderNodeConfig _traderNodeConfig;

        public ProcessTraderDealResourcesTransaction(NodePath nodePath, TraderNodeConfig traderNodeConfig)
        {
            _nodePath = nodePath;
            _traderNodeConfig = traderNodeConfig;
        }

        public override void Execute(CityProgress progress)
        {
            // Any existing building progress at this node means the deal was already processed. A
            // second run therefore throws instead of recording the trade twice.
            if (progress.GetBuildingProgress(_nodePath) != null)
            {
                throw new UnityException("The trader deal with trader " + _nodePath + " has been processed already! Can't do it twice.");
            }

            var traderProgress = new BuildingProgress();
            traderProgress.resourcesSpent.AddResourceCollection(_traderNodeConfig.GetResourceRequest());
            traderProgress.resourcesEarned.AddResourceCollection(_traderNodeConfig.GetResourceReward());
            progress.SetBuildingProgress(_nodePath, traderProgress);
        }

        public override int CityIndex { get { return _nodePath.city; } }
    }
}

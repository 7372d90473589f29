/*
 * Claims a restaurant's rewards at a node. The restaurant config goes into a progress transaction.
 * Any coin reward is then granted separately through the reward-item command, tagged with
 * build_restaurant and the restaurant name. The builders required for the node are added to
 * tracking.
 */
using System.Collections;
using fenlevio.application;
using fenlevio.city.config;

namespace fenlevio.city {
    public class ClaimRestaurantRewardsCommand : BaseCityTransactionAsyncCommand {
        public ClaimRestaurantRewardsCommand() : base() {}

        protected override IEnumerator ExecuteTransactionAsync(NodePath nodePath) {
            RestaurantNodeConfig restaurantNodeConfig = _cityModel.GetCityConfig().GetRestaurantNodeConfig(nodePath);
            _userDataModel.ModifyProgress(new ClaimRestaurantResourcesTransaction(nodePath, restaurantNodeConfig));
            
            // A reward of zero or less skips the reward-item call, so only the transaction runs.
            if (restaurantNodeConfig.coinsReward > 0) {
                var coinsReward = new RewardItemConfig();
                coinsReward.type = RewardItemType.Coins.ToString();
                coinsReward.amount = restaurantNodeConfig.coinsReward;
                var trackingData = new ClaimRewardItemTrackingData(); 
                _commandFactory.Get<ClaimRewardItemCommand>().Execute(coinsReward, "build_restaurant", restaurantNodeConfig.name, false, ref trackingData);
            }
            yield return null;
        }

        protected override string GetTransactionNameForTracking() {
            return "build_restaurant";
        }

        protected override void AddTrackingParametersBeforeTransaction(NodePath nodePath) {
            var numBuildersNeeded = _cityModel.GetAmountOfBuildersNeededForBuilding(nodePath);
            _trackingData["bldr_req"] = numBuildersNeeded;
        }
    }
}

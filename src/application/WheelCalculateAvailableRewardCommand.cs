/*
 * Picks a wheel reward the player can actually use by walking the reward's chain of alternatives.
 */
using UnityEngine;
using fenlevio.foundation;


namespace fenlevio.application
{
    public class WheelCalculateAvailableRewardCommand : BaseCommand
    {
        [Inject] protected UserDataModel _userDataModel;

        public WheelRewardConfig Execute(WheelRewardConfig reward)
        {
            return GetAvailableReward(reward);
        }

        /// <summary>
        /// A resource reward is skipped when the current city has gathered none of that type, and a
        /// boost reward is skipped when its feature is locked. A skipped reward moves on
        /// recursively to its alternative. The last link of a chain, one with no alternative, is
        /// returned unchecked, and rewards of any other kind are returned as they are.
        /// </summary>
        private WheelRewardConfig GetAvailableReward(WheelRewardConfig reward)
        {
            if (reward.alternative == null)
            {
                return reward;
            }

            var resourceCollection = _userDataModel.GetProgress().GetCurrentCityProgress().GetGatheredResources();

            if (reward.IsRewardResource())
            {
                if (!resourceCollection.HasResourceOfType(reward.GetResourceTypeForReward()))
                {
                    return GetAvailableReward(reward.alternative);
                }
            }
            else if (reward.IsRewardBoost())
            {
                var feature = UnlockableFeatures.GetFeatureForBoost(reward.GetBoostTypeForReward());
                var isFeatureUnlocked = _userDataModel.GetProgress().IsFeatureUnlocked(feature);
                if (!isFeatureUnlocked)
                {
                    return GetAvailableReward(reward.alternative);
                }
            }

            return reward;
        }
    }
}

/*
 * Cage prefab component that passes its rewards and description configs straight on to its
 * tooltip, which lays out the reward icons and handles showing them.
 */
using System.Collections.Generic;
using UnityEngine;

namespace fenlevio.application
{
    public class SurvivalEventCageBehaviour : MonoBehaviour
    {
        public SurvivalEventCageTooltipBehaviour tooltip;

        public void Configure(
            List<RewardItemConfig> rewards,
            RewardItemDescriptionConfig rewardItemDescriptionConfig,
            Dictionary<string, HatIconDescriptionConfig> hatIconDescriptionConfigs,
            bool showRewardsAtStartup)
        {
            tooltip.Configure(rewards, rewardItemDescriptionConfig, hatIconDescriptionConfigs, showRewardsAtStartup);
        }
    }
}

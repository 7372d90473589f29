/*
 * Answers whether the missions entry point has something the player can act on: either a ready
 * recommended mission, or a completed city badge whose reward is still unclaimed. Both checks
 * return false while the recommended missions feature is locked.
 */
using System;
using System.Collections.Generic;
using fenlevio.application;

namespace fenlevio.city
{
	public static class ReadyMissionsHelper
	{
		public static bool HasReadyMissions(FeatureFlags featureFlags, UserDataModel userDataModel,
			MissionsModel missionsModel)
		{
			bool showMissionsButton = userDataModel.GetProgress()
				.IsFeatureUnlocked(UnlockableFeatures.RECOMMENDED_MISSIONS);

			bool hasReadyMission = false;
			if (showMissionsButton)
			{
				List<Mission> missions = missionsModel.recommendedMissions;
				for (int i = 0; i < missions.Count; i++)
				{
					Mission mission = missions[i];
					if (IsReady(mission))
					{
						hasReadyMission = true;
						break;
					}
				}
			}

			bool hasReadyReward = HasBadgeRewardToClaim(featureFlags, userDataModel, missionsModel);
			// && binds tighter than ||, so this reads as (unlocked and ready mission) or badge
			// reward. The reward check already requires the unlock.
			return showMissionsButton && hasReadyMission || hasReadyReward;
		}

		public static bool HasBadgeRewardToClaim(FeatureFlags featureFlags, UserDataModel userDataModel,
			MissionsModel missionsModel)
		{
			bool showMissionsButton = userDataModel.GetProgress()
				.IsFeatureUnlocked(UnlockableFeatures.RECOMMENDED_MISSIONS);

			bool hasReadyReward = false;
			if (showMissionsButton)
			{
				List<CityBadge> badges = missionsModel.cityBadgeCollection.badges;
				for (int i = 0; i < badges.Count; i++)
				{
					CityBadge badge = badges[i];
					if (badge.IsCompleted)
					{
						// The claim state is read from the current city's progress.
						ICityBadgeProgressReadonly badgeProgress = userDataModel.GetProgress().GetCurrentCityProgress()
							.GetMissionsProgress().GetCityBadgeProgress(badge.type);
						if (!badgeProgress.GetIsRewardClaimed())
						{
							hasReadyReward = true;
							break;
						}
					}
				}
			}

			return hasReadyReward && showMissionsButton;
		}

		public static bool IsReady(Mission mission)
		{
			// Collect-from-factories, spin-ad-wheel and quest missions count as ready whatever
			// their progress.
			return mission.progress.IsCompleted
				|| mission.type == Mission.Type.CollectFromFactories
				|| mission.type == Mission.Type.SpinAdWheel
				|| mission.type == Mission.Type.Quest;
		}
	}
}

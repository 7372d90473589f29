/*
 * Grants the reward of a city badge in the current city and returns the reward config, or null. If
 * the badge is already marked claimed, or its config has no reward, an error is logged and null is
 * returned with no change. Otherwise each positive reward amount becomes one reward item, and the
 * items are granted through ClaimRewardItemCommand. The badge is then marked claimed and a
 * claim_badge tracking event is sent.
 */
using System.Collections.Generic;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
	public class ClaimCityBadgeRewardCommand : BaseCommand
	{
		[Inject] protected ConfigService _configService;
		[Inject] protected UserDataModel _userDataModel;

		public CityBadgeRewardConfig Execute(CityBadge badge)
		{
			CityBadgeRewardConfig reward = null;
			int cityIndex = _userDataModel.GetProgress().GetWorldProgress().GetCurrentCity();
			ICityProgressReadonly cityProgress = _userDataModel.GetProgress().GetCityProgress(cityIndex);
			ICityBadgeProgressReadonly badgeProgress = cityProgress.GetMissionsProgress().GetCityBadgeProgress(badge.type);
			if (badgeProgress.GetIsRewardClaimed())
			{
				SBDebug.LogError("Trying to claim mission reward twice", badge.type + " " + cityIndex);
				return reward;
			}

			MissionsConfig missionsConfig = _configService.GetConfig<MissionsConfig>();
			reward = missionsConfig.GetCityBadgeConfig(badge.type).reward;
			if (reward == null)
			{
				SBDebug.LogError("Missing reward", badge.type + " " + cityIndex);
				return reward;
			}

			List<RewardItemConfig> rewards = new List<RewardItemConfig>();
			RewardItemConfig item;
			// Amounts of zero or below add no item, so a reward with only fireballAmount 2 yields
			// a single FireballBoosts item of amount 2. The screw magnet amount is granted as
			// RemoveHingeBoosts.
			if (reward.screwMagnetAmount > 0)
			{
				rewards.Add(item = new RewardItemConfig());
				item.type = RewardItemType.RemoveHingeBoosts.ToString();
				item.amount = reward.screwMagnetAmount;
			}

			if (reward.fireballAmount > 0)
			{
				rewards.Add(item = new RewardItemConfig());
				item.type = RewardItemType.FireballBoosts.ToString();
				item.amount = reward.fireballAmount;
			}

			if (reward.bombRushAmount > 0)
			{
				rewards.Add(item = new RewardItemConfig());
				item.type = RewardItemType.BombRushBoosts.ToString();
				item.amount = reward.bombRushAmount;
			}

			if (reward.unlimitedLivesMinutes > 0)
			{
				rewards.Add(item = new RewardItemConfig());
				item.type = RewardItemType.UnlimitedLives.ToString();
				item.amount = reward.unlimitedLivesMinutes;
			}

			ClaimRewardItemTrackingData rewardItemTrackingData = new ClaimRewardItemTrackingData();
			// The rewards are granted before the transaction below sets the claimed flag.
			_commandFactory.Get<ClaimRewardItemCommand>().Execute(rewards, "mission", badge.type + "_" + cityIndex, false,
				ref rewardItemTrackingData);

			_userDataModel.ModifyProgress(new ClaimCityBadgeRewardTransaction(cityIndex, badge.type));
			_commandFactory.Get<TrackCityBadgeCommand>().Execute("claim_badge", new TrackCityBadgeCommand.Data
			{
				badge = badge,
				reward = reward
			});

			return reward;
		}
	}
}

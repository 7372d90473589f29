using System.Collections.Generic;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
	/// <summary>
	/// Pays out a level's one-time rewards (its coins) through the reward claim; no rewards pay
	/// nothing.
	/// </summary>
	public class AwardOneTimeLevelRewardsCommand : BaseCommand
	{
		[Inject] protected ITrackingService _trackingService;

		public void Execute(LevelTierRewards oneTimeRewards)
		{
			if (oneTimeRewards == null || oneTimeRewards.coins <= 0)
			{
				return;
			}

			var rewardItems = new List<RewardItemConfig>
			{
				new RewardItemConfig
				{
					type = RewardItemType.Coins.ToString(),
					amount = oneTimeRewards.coins
				}
			};

			var claimRewardTrackingData = new ClaimRewardItemTrackingData();
			_commandFactory.Get<ClaimRewardItemCommand>().Execute(rewardItems, "level", _trackingService.GetCurrentRoundId(), false, ref claimRewardTrackingData);
		}
	}
}

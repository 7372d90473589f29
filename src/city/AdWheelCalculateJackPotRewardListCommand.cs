/*
 * Returns the available rewards for one ad wheel jackpot, taken from the ad wheel config.
 */
using System.Collections.Generic;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
	public class AdWheelCalculateJackpotRewardListCommand : BaseCommand
	{
		[Inject] protected ConfigService _configService;

		public List<RewardItemConfig> Execute(int jackpotIndex)
		{
			var adWheelConfig = _configService.GetConfig<AdWheelConfig>();
			var jackpots = adWheelConfig.jackpotConfig.ToList();

			// An index past the end, for example 3 when there are three jackpots, yields an empty
			// list.
			if (jackpotIndex >= jackpots.Count)
			{
				return new List<RewardItemConfig>();
			}
			else
			{	
				return _commandFactory.Get<CalculateAvailableRewardItemCommand>().Execute(jackpots[jackpotIndex].rewardList);
			}
		}
	}
}

/*
 * Stateless helpers that read an ICoffeeRushProgress and a CoffeeRushConfig. They answer whether
 * qualifying is still under way, whether a rush is active and whether the qualification reward was
 * claimed. They also map the beaten-level count to a tier and to that tier's timed reward items,
 * with GetCurrentTimedRewardItemConfigs building on GetCurrentTier.
 */
using System.Collections.Generic;

namespace fenlevio.application
{
	public static class CoffeeRushQueries
	{
		public static bool IsInQualificationPhase(ICoffeeRushProgress coffeeRushProgress, IDateTimeService dateTimeService)
		{
			var now = dateTimeService.Now(DateTimeType.Monotonic);
			var tryToQualify = coffeeRushProgress.GetTimeOfCoffeeRushQualificationEnd();
			// True while the qualification end time is still later than now, for example an end at
			// 12:00 with now at 11:59.
			var qualificationFinished = tryToQualify > now;
			var hasNoCoffeeRush = HasCoffeeRush(coffeeRushProgress) == false;
			// The phase therefore holds only before that end time and only while no coffee rush is
			// active.
			return qualificationFinished && hasNoCoffeeRush;
		}

		public static bool HasCoffeeRush(ICoffeeRushProgress coffeeRushProgress)
		{
			return coffeeRushProgress.HasCoffeeRush();
		}

		public static bool HasClaimedQualificationReward(ICoffeeRushProgress coffeeRushProgress)
		{
			return coffeeRushProgress.HasClaimedQualificationReward();
		}

		public static CoffeeRushConfig.Tier GetCurrentTier(ICoffeeRushProgress coffeeRushProgress, CoffeeRushConfig coffeeRushConfig)
		{
			// The tier comes from the beaten-level count alone; the config holds the thresholds.
			int coffeeRushBeatenLevels = coffeeRushProgress.GetCoffeRushBeatenLevels();
			CoffeeRushConfig.Tier currentTier = coffeeRushConfig.GetCoffeeTier(coffeeRushBeatenLevels);
			return currentTier;
		}

		public static List<RewardItemConfig> GetCurrentTimedRewardItemConfigs(ICoffeeRushProgress coffeeRushProgress, CoffeeRushConfig coffeeRushConfig)
		{
			CoffeeRushConfig.Tier currentTier = GetCurrentTier(coffeeRushProgress, coffeeRushConfig);
			RewardItemConfig[] currentTierRewardItems = coffeeRushConfig.GetCoffeeTierBonus(currentTier);
			// A new list is built on each call in the config's order, and it stays empty when the
			// tier has no timed items.
			List<RewardItemConfig> currentTimedRewardItems = new List<RewardItemConfig>();

			for (int i = 0; i < currentTierRewardItems.Length; i++)
			{
				RewardItemConfig rewardItem = currentTierRewardItems[i];
				if (rewardItem.IsTimedReward)
				{
					currentTimedRewardItems.Add(rewardItem);
				}

			}
			return currentTimedRewardItems;
		}
	}
}

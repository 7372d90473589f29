/*
 * Configures the coffee rush feature: its durations, unlock and turn-off limits, cooldown, a
 * monument reward and per-tier bonus rewards. Tiers come from the Tier enum, and both tier tables
 * are string-keyed dictionaries read through DictionaryUtils. GetCoffeeTier turns a count of
 * beaten levels into a tier by comparing it with each tier's required rounds. The bonus and index
 * methods build on that result.
 */
namespace fenlevio.application
{
	using System;
	using System.Collections.Generic;

	[Serializable]
	public class CoffeeRushConfig : IConfig
	{
		/// <summary>
		/// With no explicit values, Tier1 is 0, Tier2 is 1 and Tier3 is 2, which is what
		/// GetCoffeeTierIndex returns.
		/// </summary>
		public enum Tier
		{
			Tier1,
			Tier2,
			Tier3
		}

		public RewardItemConfig monumentReward;
		public int coffeeQualificationDuration = 2880;
		public int coffeeDuration = 2880;
		public Dictionary<string, RewardItemConfig[]> coffeeTierBonus = new Dictionary<string, RewardItemConfig[]>();
		public Dictionary<string, int> roundsRequiredForCoffeeTier = new Dictionary<string, int>();
		public int minLevelsUntilNextBlocker = 3;
		public int unlockLevel = 35;
		public int turnOffAfterCity = 5;
		public int coffeeRushCooldown = 2820;

		public RewardItemConfig[] GetCoffeeTierBonus(int beatenLevels)
		{
			// The level count is turned into a tier first, so the bonus always matches the tier
			// GetCoffeeTier picks.
			var coffeeTier = GetCoffeeTier(beatenLevels);
			return GetCoffeeTierBonus(coffeeTier);
		}

		public RewardItemConfig[] GetCoffeeTierBonus(Tier coffeeTier)
		{
			return DictionaryUtils.GetFromDictionary(coffeeTierBonus, coffeeTier);
		}

		public RewardItemType[][] GetCoffeeTierBonuses()
		{
			var tiers = EnumUtils.GetValues<Tier>();
			var tiersCount = tiers.Count;
			// One inner array per tier, in enum order, so index 0 holds Tier1's bonus types.
			var coffeeTierBonuses = new RewardItemType[tiersCount][];

			for (var i = 0; i < tiersCount; i++)
			{
				var tier = tiers[i];

				var bonus = GetCoffeeTierBonus(tier);
				var bonusTypes = new RewardItemType[bonus.Length];
				for (var j = 0; j < bonus.Length; j++)
				{
					var rewardConfig = bonus[j];
					bonusTypes[j] = rewardConfig.GetRewardType();
				}
				coffeeTierBonuses[i] = bonusTypes;
			}

			return coffeeTierBonuses;
		}

		public int GetRoundsRequiredForCoffeeTier(Tier coffeeTier)
		{
			return DictionaryUtils.GetFromDictionary(roundsRequiredForCoffeeTier, coffeeTier);
		}

		public Dictionary<Tier, int> GetRoundsRequiredForCoffeeTier()
		{
			var result = new Dictionary<Tier, int>();
			var values = EnumUtils.GetValues<Tier>();

			// The loop starts at 1, so Tier1 has no entry in the result; only the tiers a player
			// can move up to are listed.
			for (var i = 1; i < values.Count; i++)
			{
				var tier = values[i];
				result[tier] = GetRoundsRequiredForCoffeeTier(tier);
			}

			return result;
		}

		public int GetCoffeeTierIndex(int beatenLevels)
		{
			var coffeeTier = GetCoffeeTier(beatenLevels);
			return (int)coffeeTier;
		}

		public Tier GetCoffeeTier(int beatenLevels)
		{
			var values = EnumUtils.GetValues<Tier>();
			// Tier1 is the fallback when no higher tier's requirement is met.
			var coffeeTier = Tier.Tier1;

			// Tiers are checked in order and a later match overwrites an earlier one, with no
			// early exit. For example, with Tier2 needing 5 and Tier3 needing 10, 3 beaten levels
			// give Tier1, 7 give Tier2 and 12 give Tier3.
			for (var i = 1; i < values.Count; i++)
			{
				var tier = (Tier)i;
				var required = GetRoundsRequiredForCoffeeTier(tier);
				if (beatenLevels >= required)
				{
					coffeeTier = tier;
				}
			}

			return coffeeTier;
		}
	}
}

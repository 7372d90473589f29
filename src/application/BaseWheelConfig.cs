/*
 * Serializable base for wheel configs that holds reward entries, jackpot entries and a
 * rarity-to-probability map. Rarities missing from the map count as probability 0.
 */
using System;
using System.Collections.Generic;

namespace fenlevio.application
{
	[Serializable]
	public class BaseWheelConfig : IConfig
	{
		public WheelRewardEntries rewardConfig = new WheelRewardEntries();
		public Dictionary<string, float> probabilityMap = new Dictionary<string, float>(StringComparer.Ordinal);
		public WheelJackpotEntries jackpotConfig = new WheelJackpotEntries();
		public int firstSpinIndex = 1;
		public int unlockLevel = 15;

		public float GetProbabilityForRarity(string rarity)
		{
			if (!probabilityMap.ContainsKey(rarity))
			{
				return 0.0f;
			}

			return probabilityMap[rarity];
		}

		/// <summary>
		/// Sums per reward entry, not per rarity. Three entries of one rarity mapped to 0.1 add
		/// 0.3.
		/// </summary>
		public float GetSumOfProbabilities()
		{
			float sum = 0.0f;
			foreach (WheelEntryConfig entry in rewardConfig.ToList())
			{
				sum += GetProbabilityForRarity(entry.rarity);
			}

			return sum;
		}
	}
}

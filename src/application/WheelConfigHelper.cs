/*
 * Chooses a wheel slice index, either from a preset value or by a random draw weighted by each
 * entry's rarity probability.
 */
using System.Collections.ObjectModel;
using UnityEngine;

namespace fenlevio.application
{
	public static class WheelConfigHelper
	{
		public const int JACKPOT_COUNTER = 5;
		public const int WHEEL_SLICE_COUNT = 8;

		public static WheelSpinResult DrawReward(BaseWheelConfig wheelConfig, int predeterminedSpinIndex)
		{
			WheelSpinResult result = new WheelSpinResult();
			// -1 means there is no preset. Any other value is returned as the index without a
			// range check.
			if (predeterminedSpinIndex != -1)
			{
				result.index = predeterminedSpinIndex;
				return result;
			}

			float sumOverLayersAndProbabilities = wheelConfig.GetSumOfProbabilities();
			// spin die
			float dice = Random.Range(0f, sumOverLayersAndProbabilities);

			ReadOnlyCollection<WheelEntryConfig> entries = wheelConfig.rewardConfig.ToList();

			// Subtracts each layer's weight until dice fits. With weights 2, 1, 1 and dice 2.5:
			// 2.5 > 2, so dice becomes 0.5, and 0.5 <= 1 picks index 1. If nothing fits, index
			// keeps its initial value.
			for (int i = 0; i < entries.Count; i++)
			{
				WheelEntryConfig layer = entries[i];
				float layerProb = wheelConfig.GetProbabilityForRarity(layer.rarity);
				if (dice <= layerProb)
				{
					result.index = i;
					break;
				}

				dice -= layerProb;
			}

			return result;
		}
	}
}

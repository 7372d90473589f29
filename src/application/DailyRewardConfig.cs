/*
 * Describes the daily reward cycles and the reward boxes, which are stored by name. A box draws
 * from weighted reward packs, and its type is stored as a string and parsed on request. The total
 * day count is the sum over all cycles.
 */
namespace fenlevio.application
{
	using System;
	using System.Collections.Generic;

	[Serializable]
	public class DailyRewardBoxConfig
	{
		public enum BoxType
		{
			Standard,
			Gold
		}

		public List<RewardPackWeightPairConfig> weightedRewardPacks = new List<RewardPackWeightPairConfig>();
		public string boxType = BoxType.Standard.ToString(); 

		/// <summary>
		/// Weights are summed as floats. An empty pack list gives 0, and the weights need not add
		/// up to 1.
		/// </summary>
		public float GetSumOfWeights()
		{
			var sumOfWeights = 0f;

			foreach (var weightedRewardPack in weightedRewardPacks)
			{
				sumOfWeights += weightedRewardPack.weight;
			}

			return sumOfWeights;
		}

		public BoxType GetBoxType()
		{
			BoxType result;
			// A failed parse is only logged, and the result is returned whatever the parse left in
			// it.
			if (!EnumUtils.TryParseEnum(boxType, out result))
			{
				SBDebug.LogWarning("Unable to parse " + boxType + " to boxtype enum");
			}

			return result;
		}
	}

	[Serializable]
	public class DailyRewardConfig : IConfig
	{
		public List<DailyRewardCycleConfig> cycles = new List<DailyRewardCycleConfig>();
		public Dictionary<string, DailyRewardBoxConfig> boxes = new Dictionary<string, DailyRewardBoxConfig>();

		/// <summary>
		/// For example, cycles of 7 and 14 days give 21; with no cycles the count is 0.
		/// </summary>
		public int GetTotalDayCount()
		{
			var dayCount = 0;
			for (var i = 0; i < cycles.Count; i++)
			{
				dayCount += cycles[i].GetDayCount();
			}

			return dayCount;
		}
	}
}

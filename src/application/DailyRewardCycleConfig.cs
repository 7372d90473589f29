using System;
using System.Collections.Generic;

namespace fenlevio.application
{
	/// <summary>
	/// One cycle of daily rewards: a reward per day, then a box on the last day.
	/// </summary>
	[Serializable]
	public class DailyRewardCycleConfig
	{
		public List<RewardItemConfig> rewards = new List<RewardItemConfig>();
		public string boxId;

		public int GetDayCount()
		{
			return rewards.Count + 1;
		}
	}
}

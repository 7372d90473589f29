using System;
using System.Collections.Generic;

namespace fenlevio.application
{
	/// <summary>
	/// The rewards of one timed event stage or rank tier, found by id.
	/// </summary>
	[Serializable]
	public class TimedEventRewards
	{
		public string id;
		public List<RewardItemConfig> rewards = new List<RewardItemConfig>();
	}
}

using System;
using System.Collections.Generic;

namespace fenlevio.application
{
	/// <summary>
	/// A pack of rewards a daily reward box may give, with its relative weight.
	/// </summary>
	[Serializable]
	public class RewardPackWeightPairConfig
	{
		public float weight;
		public List<RewardItemConfig> rewards = new List<RewardItemConfig>();
	}
}

/*
 * Serializable scoring tables: per-chain rewards with explode and drop scores and a shard range,
 * combo multipliers, a firework explosion score, and named firework probability sets looked up
 * with exact, case-sensitive keys.
 */
using System;
using System.Collections.Generic;

namespace fenlevio.application {

	[Serializable]
	public class FireworkRewards {
		public int fireworkExplodedBubbleScore = 0;
	}

	[Serializable]
	public class ChainRewards
	{	
		public int bubbleExplodedScore = 0;
		public int bubbleDroppedScore = 0;
		public int shardsMin = 0;
		public int shardsMax = 0;
	}

	[Serializable]
	public class FireworkProbabilitySet {
		public List<int> relativeProbabilities = new List<int>();
	}

	[Serializable]
	public class ScoringConfig : IConfig 
	{
		/// <summary>
		/// chainRewards, comboMultipliers and fireworkRewards have no initializer, so they stay
		/// null until deserialization fills them.
		/// </summary>
		public List<ChainRewards> chainRewards;
		public List<float> comboMultipliers;

		public FireworkRewards fireworkRewards;
		public Dictionary<string, FireworkProbabilitySet> fireworkProbabilities = new Dictionary<string, FireworkProbabilitySet> (StringComparer.Ordinal);
	}
}

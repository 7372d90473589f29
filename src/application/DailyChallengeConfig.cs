/*
 * Holds the daily challenge settings: the levels required, the refresh hour and minute, and a list
 * of possible boost rewards. Each possible reward carries a chance, a boost type and a count.
 * Reward is a plain pair of a boost type and a count.
 */
namespace fenlevio.application
{
	using System;
	using System.Collections.Generic;
	using gameplay;

	[Serializable]
	public class RewardPossibility
	{
		public int chance;
		public BoostType boostType;
		public int count;
	}

	[Serializable]
	public class Reward
	{
		public BoostType type;
		public int count;

		/// <summary>
		/// The parameterless constructor yields an empty reward, with type None and count 0.
		/// </summary>
		public Reward()
		{
			this.type = BoostType.None;
			this.count = 0;
		}

		public Reward(BoostType type, int count)
		{
			this.type = type;
			this.count = count;
		}
	}

	[Serializable]
	public class DailyChallengeConfig : IConfig
	{
		public List<RewardPossibility> possibleRewards = new List<RewardPossibility>();

		public int levelsRequired;
		public int refreshTimeHour;
		public int refreshTimeMinute;
	}
}

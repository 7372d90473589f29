/*
 * Serializable settings for a competition timed event: a qualification resource amount, three tier
 * multipliers, the qualification reward set, and lists of competition rewards and rank-range
 * tiers. Every collection and nested object starts initialized, so a fresh instance has no null
 * members.
 */
using System;
using System.Collections.Generic;

namespace fenlevio.application
{
	[Serializable]
	public class CompetitionTimedEventConfig
	{
		public int qualificationResourceAmount = 30;
		public int firstTierMultiplier = 1;
		public int secondTierMultiplier = 5;
		public int thirdTierMultiplier = 10;
		
		public TimedEventRewards qualificationRewards = new TimedEventRewards();

		public List<TimedEventRewards> competitionRewards = new List<TimedEventRewards>();

		public List<CompetitionRewardTier> competitionRewardTiers = new List<CompetitionRewardTier>();
	}

	[Serializable]
	public class CompetitionRewardTier
	{
		public int minRank;
		public int maxRank;
		public string id;
	}
}

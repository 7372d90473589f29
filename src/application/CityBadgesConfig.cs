/*
 * Serializable pairing of an integer rarity with the reward that a city badge grants.
 */
using System;

namespace fenlevio.application
{
	[Serializable]
	public class CityBadgesConfig
	{
		public int rarity;

		public CityBadgeRewardConfig reward;
	}
}

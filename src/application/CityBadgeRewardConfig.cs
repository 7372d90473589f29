/*
 * Serializable amounts of three reward items plus minutes of unlimited lives granted for a city
 * badge.
 */
using System;

namespace fenlevio.application
{
	[Serializable]
	public class CityBadgeRewardConfig
	{
		public int screwMagnetAmount;

		public int fireballAmount;

		public int bombRushAmount;

		public int unlimitedLivesMinutes;
	}
}

/*
 * Serializable video ad settings: a refresh interval in hours, lives-refill and power-up-spawning
 * sections, each with an enable flag, a cap and a levels-beaten threshold, and a device blacklist.
 * Field initializers give a new instance its defaults.
 */
using System;
using System.Collections.Generic;

namespace fenlevio.application
{
	[Serializable]
	public class VideoAdsLivesRefillConfig
	{
		public bool isEnabled;
		public int cap = 5;
		/// <summary>
		/// Defaults to 0, unlike the power-up threshold of 12.
		/// </summary>
		public int requiredLevelsBeaten;
	}

	[Serializable]
	public class VideoAdsPowerUpSpawningConfig
	{
		public bool isEnabled;
		public int cap = 5;
		public int requiredLevelsBeaten = 12;
	}

	[Serializable]
	public class VideoAdsConfig : IConfig
	{
		public int refreshTimeHour = 2;

		public VideoAdsLivesRefillConfig livesRefill = new VideoAdsLivesRefillConfig();
		public VideoAdsPowerUpSpawningConfig powerUpSpawning = new VideoAdsPowerUpSpawningConfig();
		public List<string> deviceBlacklist = new List<string>();
	}
}

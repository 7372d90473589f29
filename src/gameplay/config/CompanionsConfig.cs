/*
 * Holds the companion charging values and per-power-up companion settings. The settings are looked
 * up by the power-up type's enum name.
 */
namespace fenlevio.gameplay.config
{
	using System;
	using application;
	using System.Collections.Generic;

	[Serializable]
	public class CompanionConfig
	{
		public float fillUpSpeed;
	}

	[Serializable]
	public class CompanionsConfig : IConfig
	{
		public float flatChargeRate;
		public float shardCollectionValue;
		public float bubbleCollectionValue;
		public float neededForSpawnAmount;

		public Dictionary<string, CompanionConfig> companions = new Dictionary<string, CompanionConfig>(StringComparer.Ordinal);

		/// <summary>
		/// A missing type returns null without logging, so callers must handle null.
		/// </summary>
		public CompanionConfig ConfigForType(PowerUpType type)
		{
			CompanionConfig config = null;
			companions.TryGetValue(type.ToString(), out config);
			return config;
		}
	}
}

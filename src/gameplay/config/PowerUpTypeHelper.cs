/*
 * Maps between power-up types and the one-letter codes found in segmented level names. The type is
 * read from the character at index 9 of a level name whose characters at indices 8 and 10 are
 * underscores. Lookup tries each PowerUpType and compares its letter from GetPowerUpTypePrefixId.
 */
namespace fenlevio.gameplay.config
{
	public static class PowerUpTypeHelper
	{
		public static PowerUpType GetPowerUpTypeInSegmentedLevelName(string levelName)
		{
			// If either underscore is missing, an error is logged and the method returns
			// Firecracker.
			if (levelName[8] != '_' || levelName[10] != '_')
			{
				SBDebug.LogError("Not supported levelName with power up type: " + levelName);
				return PowerUpType.Firecracker;
			}

			var powerUpTypes = EnumUtils.GetValues<PowerUpType>();
			// The first type whose letter matches wins. For example, 'B' at index 9 gives Bomb and
			// 'N' gives None; a letter with no type logs an error and falls back to Firecracker.
			foreach (var powerUpType in powerUpTypes)
			{
				var prefix = GetPowerUpTypePrefixId(powerUpType);
				if (levelName[9] == prefix)
				{
					return powerUpType;
				}
			}

			SBDebug.LogError("Unsupported prefix for power up type");
			return PowerUpType.Firecracker;
		}

		/// <summary>
		/// Each listed type has its own letter. FireBomb uses 'D' because 'F' is taken by
		/// Firecracker. Unlisted types log an error and get 'F'.
		/// </summary>
		public static char GetPowerUpTypePrefixId(PowerUpType powerUpType)
		{
			switch (powerUpType)
			{
				case PowerUpType.None:
					return 'N';
				case PowerUpType.Firecracker:
					return 'F';
				case PowerUpType.Bomb:
					return 'B';
				case PowerUpType.JumpingBomb:
					return 'J';
				case PowerUpType.FireBomb:
					return 'D';
				case PowerUpType.SuppressSpawn:
					return 'S';
				case PowerUpType.ColorSplash:
					return 'C';
				case PowerUpType.Arrow:
					return 'A';
			}

			SBDebug.LogError("Unsupported power up type for prefix", powerUpType.ToString());
			return 'F';
		}
	}
}

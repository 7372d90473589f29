using UnityEngine;

namespace fenlevio.application
{
	/// <summary>
	/// Debug-menu overrides kept in PlayerPrefs as an index into a list of choices; -1 means no
	/// override.
	/// </summary>
	public static class DebugOverrideHelper
	{
		public const int NO_OVERRIDE = -1;

		public static int GetPlayerPrefOverride(string key)
		{
			return PlayerPrefs.GetInt(key, NO_OVERRIDE);
		}

		public static void SetPlayerPrefOverride(string key, int value)
		{
			PlayerPrefs.SetInt(key, value);
			PlayerPrefs.Save();
		}
	}
}

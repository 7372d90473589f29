/*
 * Serializable jackpot wheel entries held as a string-keyed dictionary plus a key list that fixes
 * their order. ToList resolves the order into a cached read-only list of configs.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace fenlevio.application
{
	[Serializable]
	public class WheelJackpotConfig
	{
		public List<RewardItemConfig> rewardList = new List<RewardItemConfig>();

		/// <summary>
		/// Concatenates each reward's string form with no separator and wraps the result in
		/// asterisks.
		/// </summary>
		public override string ToString()
		{
			string rewards = String.Empty;
			foreach (RewardItemConfig rewardItemConfig in rewardList)
			{
				rewards += rewardItemConfig;
			}

			return $"*** {rewards} ***";
		}
	}

	[Serializable]
	public class WheelJackpotEntries
	{
		public Dictionary<string, WheelJackpotConfig> entries = new Dictionary<string, WheelJackpotConfig>(StringComparer.Ordinal);
		public List<string> order = new List<string>();

		/// <summary>
		/// Built on the first ToList call and reused afterwards, so later edits to entries or order
		/// are not seen.
		/// </summary>
		private ReadOnlyCollection<WheelJackpotConfig> _cachedList;

		/// <summary>
		/// Keys in order that are missing from entries are logged and skipped. An order of three
		/// keys with one unknown key gives a list of two.
		/// </summary>
		public ReadOnlyCollection<WheelJackpotConfig> ToList()
		{
			if (_cachedList == null)
			{
				List<WheelJackpotConfig> entryList = new List<WheelJackpotConfig>();
				for (int i = 0, length = order.Count; i < length; i++)
				{
					string key = order[i];
					if (entries.ContainsKey(key))
					{
						entryList.Add(entries[key]);
					}
					else
					{
						SBDebug.LogError("Invalid wheel config", "Wheel entry order contains unknown key");
					}
				}

				_cachedList = entryList.AsReadOnly();
			}

			return _cachedList;
		}
	}
}

/*
 * Builds the ordered slice list from keyed entries and an order list, and caches the first result.
 * Unknown keys are logged and skipped, and the list is padded to
 * WheelConfigHelper.WHEEL_SLICE_COUNT.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace fenlevio.application
{
	[Serializable]
	public class WheelRewardEntries
	{
		public Dictionary<string, WheelEntryConfig> entries = new Dictionary<string, WheelEntryConfig>(StringComparer.Ordinal);
		public List<string> order = new List<string>();
		/// <summary>
		/// The cache is filled once, so later edits to entries or order are not picked up by
		/// ToList.
		/// </summary>
		private ReadOnlyCollection<WheelEntryConfig> _cachedList;

		public WheelRewardEntries()
		{
		}


		public ReadOnlyCollection<WheelEntryConfig> ToList()
		{
			if (_cachedList == null)
			{
				List<WheelEntryConfig> result = new List<WheelEntryConfig>();
				for (int i = 0; i < order.Count; i++)
				{
					string key = order[i];
					// A skipped key moves every later entry up one slice.
					if (entries.ContainsKey(key))
					{
						result.Add(entries[key]);
					}
					else
					{
						SBDebug.LogError("Invalid ad wheel config", "Wheel entry order contains unknown key");
					}
				}
				
				if (result.Count < WheelConfigHelper.WHEEL_SLICE_COUNT)
				{
					SBDebug.LogError("Insufficient wheel entries", "Got only " + result.Count + " entries");
				}

				// If 6 entries are valid, two Normal 10-coin slices are appended to reach 8. Lists
				// longer than 8 are kept whole.
				while (result.Count < WheelConfigHelper.WHEEL_SLICE_COUNT)
				{
					result.Add(new WheelEntryConfig
					{
						rarity = WheelRewardRarity.Normal.ToString(),
						reward = new RewardItemConfig
						{
							type = RewardItemType.Coins.ToString(),
							amount = 10,
						}
					});
				}
				
				_cachedList = result.AsReadOnly();
			}

			return _cachedList;
		}
	}
}

/*
 * Serializable ad wheel jackpot data: reward lists stored by string key, plus a key order that
 * ToList turns into an ordered, read-only list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace fenlevio.application
{
    [Serializable]
    public class AdWheelJackpotConfig
    {
        public List<RewardItemConfig> rewardList = new List<RewardItemConfig>();

        public override string ToString()
        {
            string text = string.Empty;
            foreach (var item in rewardList)
            {
                // Each reward contributes its own ToString text, so an empty rewardList yields
                // "***  ***".
                text += item;
            }

            return string.Format("*** {0} ***", text);
        }
    }

    [Serializable]
    public class AdWheelJackpotEntries
    {
        public Dictionary<string, AdWheelJackpotConfig> entries = new Dictionary<string, AdWheelJackpotConfig>(System.StringComparer.Ordinal);
        public List<string> order = new List<string>();

        private ReadOnlyCollection<AdWheelJackpotConfig> _cachedList;

        public ReadOnlyCollection<AdWheelJackpotConfig> ToList()
        {
            // The list is built on the first call only, so later edits to entries or order are not
            // reflected.
            if (_cachedList == null)
            {
                var entryList = new List<AdWheelJackpotConfig>();

                for (int i = 0; i < order.Count; ++i)
                {
                    var key = order[i];
                    if (entries.ContainsKey(key))
                    {
                        entryList.Add(entries[key]);
                    }
                    else
                    {
                        // Keys missing from entries are logged and skipped, so the list can be
                        // shorter than order.
                        SBDebug.LogError("Invalid ad wheel config", "Wheel entry order contains unknown key");
                    }
                }
                _cachedList = entryList.AsReadOnly();
            }

            return _cachedList;
        }
    }
}

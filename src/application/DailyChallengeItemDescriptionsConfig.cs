/*
 * A ScriptableObject asset listing daily challenge items by position, each with icons for several
 * screens and a name key. Callers address items by index, or draw an index at random, optionally
 * skipping excluded ones.
 */
using System.Collections.Generic;
using UnityEngine;

using fenlevio.foundation;


namespace fenlevio.application {
    [System.Serializable]
    public class DailyChallengeItemDescription {
        public Sprite dailyChallengeDialogIcon;
        public Sprite hudIcon;
        public Sprite mapIcon;
        public Sprite gameplayRewardIcon;
        public Sprite startGameplayIcon;
        public string nameKey;
    }

    public class DailyChallengeItemDescriptionsConfig : ScriptableObject, IDailyChallengeItemDescriptionsConfig {
        public List<DailyChallengeItemDescription> entries;

        public int GetNumberOfItems() {
            return entries.Count;
        }

        public DailyChallengeItemDescription GetDescriptionByIndex(int index) {
            // An index at or past Count logs a warning and falls back to entry 0.
            if (index < entries.Count) {
                return entries[index];
            }
            else {
                SBDebug.LogWarning("Daily Challenge Item Index out of bounds");
                return entries[0];
            }
        }

        public int GetRandomIndex() {
            // Unity's integer Random.Range excludes its maximum, so the result lies between 0 and
            // Count-1.
            return Random.Range(0, entries.Count);
        }

        public int GetRandomIndex(List<int> exclude) {
            // Collects every index not in exclude. With 4 entries and exclude {1,3}, the
            // candidates are {0,2}.
            var candidates = new List<int>(entries.Count);

            for (var i = 0; i < entries.Count; ++i) {
                if (!exclude.Contains(i)) {
                    candidates.Add(i);    
                }
            }

            // When every index is excluded, a warning is logged and 0 is returned.
            if (candidates.Count == 0) {
                SBDebug.LogWarning("Can't exclude more entries than exist");
                return 0;
            }

            return candidates.Any();
        }
    }
}

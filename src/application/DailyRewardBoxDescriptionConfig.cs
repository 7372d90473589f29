/*
 * A ScriptableObject asset pairing each daily reward box type with a closed and an open sprite,
 * found by type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace fenlevio.application {

    [Serializable]
    public class DailyRewardBoxDescriptionConfigEntry {
        public DailyRewardBoxConfig.BoxType type;
        public Sprite closedSprite;
        public Sprite openSprite;
    }

    public class DailyRewardBoxDescriptionConfig : ScriptableObject {
        public List<DailyRewardBoxDescriptionConfigEntry> entries;

        public DailyRewardBoxDescriptionConfigEntry GetDescriptionForBoxType(DailyRewardBoxConfig.BoxType type) {
            // Returns the first entry with the type, or null when none is listed.
            return entries.Find(e => e.type == type);
        }
    }
}

/*
 * A ScriptableObject asset mapping each timed reward type to an icon sprite and a timer sprite.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace fenlevio.application {

    [Serializable]
    public class TimedRewardDescriptionConfigEntry {
        public TimedRewardType type;
        public Sprite iconSprite;
        public Sprite timerSprite;
    }

    public class TimedRewardDescriptionConfig : ScriptableObject, ITimedRewardDescriptionConfig {
        public List<TimedRewardDescriptionConfigEntry> entries;
        
        public TimedRewardDescriptionConfigEntry GetConfigTimedRewardItemType(TimedRewardType type) {
            // Returns the first entry of that type, or null when none is listed.
            return entries.Find(e => e.type == type);
        }
    }
}

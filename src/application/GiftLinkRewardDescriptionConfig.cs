/*
 * A ScriptableObject asset mapping gift link reward types to icons. Lookup by type returns the
 * first match, or null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace fenlevio.application {

    [Serializable]
    public class GiftLinkRewardConfigEntry {
        public GiftLinkReward.Type rewardType;
        public Sprite icon;
    }

    public class GiftLinkRewardDescriptionConfig : ScriptableObject {
        public List<GiftLinkRewardConfigEntry> entries;

        public GiftLinkRewardConfigEntry GetDescriptionForType(GiftLinkReward.Type rewardType) {
            return entries.Find(e => e.rewardType == rewardType);
        }
    }
}

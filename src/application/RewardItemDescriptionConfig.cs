/*
 * A ScriptableObject asset describing reward item types with a sprite for each wheel rarity, a
 * timer sprite and an order priority. Callers fetch an entry by type, then pick the sprite for a
 * rarity.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using fenlevio.application;

namespace fenlevio.application {

    [Serializable]
    public class RewardItemDescriptionConfigEntry {
        public RewardItemType type;

        public Sprite normalSprite;
        public Sprite rareSprite;
        public Sprite superRareSprite;
        public Sprite timerSprite;
        public int OrderPriority;

        public Sprite GetSpriteForWheelRarity(WheelRewardRarity rarity) {
            // Normal, Rare and SuperRare map to their own sprites, and any other rarity value
            // falls back to normalSprite.
            switch (rarity) {
                case WheelRewardRarity.Normal:
                    return normalSprite;
                case WheelRewardRarity.Rare:
                    return rareSprite;
                case WheelRewardRarity.SuperRare:
                    return superRareSprite;
                default:
                    return normalSprite;
            }
            
        }
    }

    public class RewardItemDescriptionConfig : ScriptableObject {
        public List<RewardItemDescriptionConfigEntry> entries;
        
        public RewardItemDescriptionConfigEntry GetDescriptionForRewardItemType(RewardItemType type) {
            // Returns null when no entry matches the type.
            return entries.Find(e => e.type == type);
        }
    }
}

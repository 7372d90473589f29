/*
 * Holds, in a ScriptableObject asset, a list that maps each wheel reward type to three sprites,
 * one for each rarity. Callers first look up the entry for a type and then ask that entry for the
 * sprite that matches a rarity.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace fenlevio.application {
    [Serializable]
    public class SpinningWheelRewardDescriptionConfigEntry {
        public WheelRewardType type;
        public Sprite normalSprite;
        public Sprite rareSprite;
        public Sprite superRareSprite;

        public Sprite GetSpriteForRarity(WheelRewardRarity rarity) {
            switch(rarity) {
                case WheelRewardRarity.Rare:
                    return rareSprite;
                case WheelRewardRarity.SuperRare:
                    return superRareSprite;
                // Normal and any rarity value not listed above fall back to the normal sprite.
                case WheelRewardRarity.Normal:
                default:
                    return normalSprite;
            }
        }
    }

    public class SpinningWheelRewardDescriptionConfig : ScriptableObject {

        public List<SpinningWheelRewardDescriptionConfigEntry> entries;

        public SpinningWheelRewardDescriptionConfigEntry GetConfigForAdWheelRewardType(WheelRewardType type) {
            // Find returns the first entry whose type matches, so later duplicates are ignored,
            // and it returns null when no entry matches.
            return entries.Find(e => e.type == type);
        }
    }
}

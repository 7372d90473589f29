/*
 * A ScriptableObject asset mapping each power-up type to its icon, read through
 * IPowerUpDescriptionConfig.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using fenlevio.gameplay.config;

namespace fenlevio.application {

    [Serializable]
    public class PowerUpDescriptionConfigEntry {
        public PowerUpType type;
        public Sprite icon;
    }

    public class PowerUpDescriptionConfig : ScriptableObject, IPowerUpDescriptionConfig {
        public List<PowerUpDescriptionConfigEntry> entries;

        public PowerUpDescriptionConfigEntry GetDescriptionForType(PowerUpType type) {
            // Returns the first match, or null when the type is missing.
            return entries.Find(e => e.type == type);
        }
    }
}

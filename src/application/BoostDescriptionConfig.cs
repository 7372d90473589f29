/*
 * A ScriptableObject asset listing boost types with their icons, read through the
 * IBoostDescriptionConfig interface.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using fenlevio.gameplay;


namespace fenlevio.application {

    [Serializable]
    public class BoostDescriptionConfigEntry {
        public BoostType boostType;
        public Sprite icon;
    }

    public class BoostDescriptionConfig : ScriptableObject, IBoostDescriptionConfig {
        public List<BoostDescriptionConfigEntry> entries;

        public BoostDescriptionConfigEntry GetDescriptionForType(BoostType boostType) {
            // Returns the first entry with that type, or null when none has it.
            return entries.Find(e => e.boostType == boostType);
        }
    }
}

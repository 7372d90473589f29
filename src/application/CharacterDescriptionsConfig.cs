/*
 * A ScriptableObject asset mapping each character type to a name key and a tutorial speech
 * character id, fetched by type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace fenlevio.application {

    [Serializable]
    public class CharacterDescriptionsConfigEntry {
        public CharacterType type;
        public string nameKey;
        public string tutorialSpeechSpineCharacterId;

    }

    public class CharacterDescriptionsConfig : ScriptableObject, ICharacterDescriptionsConfig {
        public List<CharacterDescriptionsConfigEntry> entries;

        public CharacterDescriptionsConfigEntry GetDescriptionForType(CharacterType type) {
            // Returns the first entry with that type, or null if none exists.
            return entries.Find(e => e.type == type);
        }
    }
}

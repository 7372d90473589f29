/*
 * Maps a quest type and a subquest string to an icon sprite stored in a ScriptableObject asset.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.application {
    [Serializable]
    public class QuestDescriptionConfigEntry {
        public QuestType type;
        public string subQuestType;
        public Sprite iconSprite;
    }

    public class QuestDescriptionConfig : ScriptableObject, IQuestDescriptionConfig {
        public List<QuestDescriptionConfigEntry> entries;

        public QuestDescriptionConfigEntry GetConfigForQuestSubtype(QuestType type, string subQuestType) {
            // Returns the first entry whose type and subQuestType both match, with case-sensitive
            // string comparison, or null when none matches. A null entries list throws.
            return entries.Find((e) => { return e.type == type && e.subQuestType == subQuestType; });
        }
    }
}

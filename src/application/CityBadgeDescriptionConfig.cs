/*
 * A ScriptableObject asset giving an icon for each city badge type, plus two colors that mark a
 * badge as in progress or completed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace fenlevio.application {

    [Serializable]
    public class CityBadgeDescriptionConfigEntry {
        public CityBadge.Type type;
        public Sprite icon;
    }

    public class CityBadgeDescriptionConfig : ScriptableObject, ICityBadgeDescriptionConfig {
        public Color inProgressColor;
        public Color completedColor;
        public List<CityBadgeDescriptionConfigEntry> entries;

        public CityBadgeDescriptionConfigEntry GetDescriptionForType(CityBadge.Type type) {
            // Returns the first match, or null.
            return entries.Find(e => e.type == type);
        }

        /// <summary>
        /// Passing true selects completedColor and false selects inProgressColor.
        /// </summary>
        public Color GetColor(bool isCompleted) {
            return isCompleted ? completedColor : inProgressColor;
        }
    }
}

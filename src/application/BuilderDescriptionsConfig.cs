/*
 * A ScriptableObject asset that holds four sprites per building type: regular, missing, map and
 * pedestal icons. It returns the set for a requested type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using fenlevio.city;
using fenlevio.foundation;

namespace fenlevio.application {

    [Serializable]
    public class BuilderDescriptionConfigEntry {
        public BuildingType type;
        public Sprite icon;
        public Sprite missingIcon;
        public Sprite mapIcon;
        public Sprite pedestalIcon;
    }

    public class BuilderDescriptionsConfig : ScriptableObject, IBuilderDescriptionsConfig {
        public List<BuilderDescriptionConfigEntry> entries;

        public BuilderDescriptionConfigEntry GetDescriptionForType(BuildingType type) {
            // The first matching entry wins, and the result is null when the type is absent.
            return entries.Find(e => e.type == type);
        }
    }
}

/*
 * A ScriptableObject asset giving each resource type an icon and a factory progress bar icon.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace fenlevio.application {

    [Serializable]
    public class ResourceDescriptionConfigEntry {
        public Resource.Type type;
        public Sprite icon;
        public Sprite factoryProgressBarIcon;
    }

    public class ResourceDescriptionConfig : ScriptableObject, IResourceDescriptionConfig {
        public List<ResourceDescriptionConfigEntry> entries;

        public ResourceDescriptionConfigEntry GetDescriptionForType(Resource.Type type) {
            // Returns the first matching entry, or null when the type is not listed.
            return entries.Find(e => e.type == type);
        }
    }
}

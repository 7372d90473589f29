/*
 * A ScriptableObject asset giving each objective type a progress bar icon and a menu icon.
 */
using System.Collections.Generic;
using UnityEngine;

namespace fenlevio.gameplay.config {

    [System.Serializable]
    public class ObjectiveDescription {
        public ObjectiveType type;
        public Sprite progressBarIcon;
        public Sprite menuIcon;
    }

    public class ObjectiveDescriptionsConfig : ScriptableObject {
        public List<ObjectiveDescription> descriptions;

        public ObjectiveDescription GetConfig(ObjectiveType type) {
            // A type with no description throws a UnityException naming that type, instead of
            // returning null.
            var config = descriptions.Find(d => d.type == type);
            if (config == null) {
                throw new UnityException("Description not found for type: " + type);
            }
            return config;
        }
    }
}

/*
 * Data types that map building element types to the assets or prefabs that render them, with a
 * lookup by type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace fenlevio.city
{
    [SelectionBase]
    public class BuildingElementAsset : MonoBehaviour
    {
        public BuildingElementType type;
        public GameObject asset;
    }
    
    [Serializable]
    public class BuildingElementsConfigEntry
    {
        public BuildingElementType type;
        public GameObject prefab;
    }

    [Serializable]
    public class BuildingElementsConfig
    {
        public List<BuildingElementsConfigEntry> entries;
        
        /// <summary>
        /// Returns the first entry with a matching type, or null when none matches.
        /// </summary>
        public BuildingElementsConfigEntry GetEntryForType(BuildingElementType type)
        {
            return entries.Find(e => e.type == type);
        }
    }
}

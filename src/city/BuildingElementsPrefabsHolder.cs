/*
 * Maps building element types to gizmo prefabs through a serialized list filled in the inspector.
 * GetPrefab searches the list for a matching type and throws UnityException when the type has no
 * entry.
 */
using System.Collections.Generic;
using UnityEngine;

namespace fenlevio.city
{
    /// <summary>
    /// Holds prefabs for each building type.
    /// </summary>
    public class BuildingElementsPrefabsHolder : MonoBehaviour
    {
        public List<TypeGizmoPair> prefabsForTypes;

        public BuildingElementGizmo GetPrefab(BuildingElementType type)
        {
            // List.Find returns the first entry with a matching type, so any later duplicate for
            // that type is never used. It returns null when nothing matches.
            var typeGizmoPair = prefabsForTypes.Find(e => e.type == type);

            if(typeGizmoPair != null)
            {
                return typeGizmoPair.gizmoPrefab;
            }
            else
            {
                throw new UnityException("No gizmo prefab found for type: " + type);
            }
        }

        [System.Serializable]
        public class TypeGizmoPair
        {
            public BuildingElementType type;
            public BuildingElementGizmo gizmoPrefab;
        }
    }
}

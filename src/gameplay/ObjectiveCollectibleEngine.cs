/*
 * Creates, removes and locates collectible objects on the hex grid. Creation instantiates the
 * prefab under this engine and attaches it to the collectible data, and attaches its grid-node
 * component to the data's GridNodeData. It then places the object at the cell's world position and
 * configures culling with that y. Destruction detaches both pairs and deactivates the game object.
 * The position and rotation lookups need the behaviour to still be attached.
 */
using UnityEngine;

using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public class ObjectiveCollectibleEngine : BaseHexGridEngine, IObjectiveCollectibleEngine
    {
        public ObjectiveCollectibleBehaviour collectiblePrefab;

        public void CreateCollectible(ObjectiveCollectibleData collectible, int gridX, int gridY)
        {
            ObjectiveCollectibleBehaviour behaviour = Object.Instantiate(collectiblePrefab, transform);
            GridNodeBehaviour gridNode = behaviour.gridNodeBehaviour;

            AttachBehaviourToData(collectible, behaviour);
            AttachBehaviourToData(collectible.GridNodeData, gridNode);

            behaviour.transform.position = _hexGrid.ToWorldPosition(new IntVector2(gridX, gridY));
            // Culling is configured with the y that was just set, so the placement must come
            // first.
            collectible.GridNodeData.PhysicsCullingInfo.Configure(gridNode, behaviour.transform.position.y);
        }

        public void DestroyCollectible(ObjectiveCollectibleData collectible)
        {
            DetachDataBehaviour<GridNodeData, GridNodeBehaviour>(collectible.GridNodeData);
            DetachDataBehaviour<ObjectiveCollectibleData, ObjectiveCollectibleBehaviour>(collectible).DeactivateGameObject();
        }

        public Vector2 GetWorldPosition(ObjectiveCollectibleData data)
        {
            return GetBehaviourFromData<ObjectiveCollectibleBehaviour>(data).transform.position;
        }

        public Quaternion GetRotation(ObjectiveCollectibleData data)
        {
            return GetBehaviourFromData<ObjectiveCollectibleBehaviour>(data).transform.rotation;
        }
    }

}

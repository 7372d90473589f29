/*
 * Collectible data that builds its own GridNodeData pointing back to itself. The reference is set
 * only in the constructor.
 */
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public class ObjectiveCollectibleData : BehaviourData<ObjectiveCollectibleBehaviour>, IGridNodeData
    {
        public ObjectiveCollectibleData()
        {
            GridNodeData = new GridNodeData(this);
        }

        public GridNodeData GridNodeData { get; private set; }
    }
}

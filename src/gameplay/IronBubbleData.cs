/*
 * Data for an iron bubble behaviour, holding a fall flag and a grid node built from itself.
 */
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public class IronBubbleData : BehaviourData<IronBubbleBehaviour>, IGridNodeData
    {
        public bool isForcedToFall;
        public GridNodeData GridNodeData { get; private set; }

        public IronBubbleData()
        {
            // Only assigned here, since the setter is private.
            GridNodeData = new GridNodeData(this);
        }
    }
}

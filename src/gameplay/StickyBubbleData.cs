/*
 * Level data for a sticky bubble, holding a grid node that is built to point back at this data
 * object.
 */
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public class StickyBubbleData : BehaviourData<StickyBubbleBehaviour>, IGridNodeData
    {
        public GridNodeData GridNodeData { get; private set; }

        public StickyBubbleData()
        {
            GridNodeData = new GridNodeData(this);
        }
    }
}

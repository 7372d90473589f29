/*
 * Per-bubble cannon data: the bubble's color and whether it was shot.
 */
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public class CannonBubbleData : BehaviourData<CannonBubbleBehaviour>
    {
        public BubbleColor color;
        public bool isShot;
    }
}

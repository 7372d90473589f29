/*
 * Per-pixie state: the bubble hosting it until activation, its current target, and how many target
 * assignments it has had.
 */
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public class PixiesData : BehaviourData<PixiesBehaviour>
    {
        public BubbleData hostBubbleData;
        public BubbleData targetBubbleData;
        public int searchCount;
    }
}

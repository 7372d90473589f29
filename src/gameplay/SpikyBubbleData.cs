/*
 * Holds spiky bubble state: its grid node, whether the spikes are out, and the safe-side angles in
 * local-frame degrees.
 */
using System.Collections.Generic;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public class SpikyBubbleData : BehaviourData<SpikyBubbleBehaviour>
    {
        public GridNodeData gridNode;
        public bool isActive;
        public List<float> SafeSides = new List<float>();
    }
}

/*
 * Holds a golem bubble's open flag, the grid node it occupies, and optional physics-culling
 * settings.
 */
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public class GolemBubbleData : BehaviourData<GolemBubbleBehaviour>, ICullableData
    {
        public bool isOpen;

        public GridNodeData gridNode;
        public PhysicsCullingInfo PhysicsCullingInfo { get; set; }
    }
}

/*
 * Data record for a SwitchingHingeBehaviour holding an active flag, a linked bubble, and physics
 * culling info.
 */
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
	public class SwitchingHingeData : BehaviourData<SwitchingHingeBehaviour>, ICullableData
    {
        public bool isActive;
        public BubbleData connectedBubble;

        public SwitchingHingeData() {}

        public PhysicsCullingInfo PhysicsCullingInfo { get; set; }
    }
}

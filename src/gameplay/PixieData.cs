/*
 * Links a pixie to the bubble that hosts it and holds its culling information.
 */
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public class PixieData : BehaviourData<PixieBehaviour>, ICullableData
    {
        public BubbleData hostBubbleData;
        public PhysicsCullingInfo PhysicsCullingInfo { get; set; }
    }
}

/*
 * Per-geyser state: plume length, start flag, blow count and physics-culling info.
 */
using fenlevio.foundation;

namespace fenlevio.gameplay
{
	public class GeyserData : BehaviourData<GeyserBehaviour>, ICullableData
	{
		public float length;
		public bool startsFirst;
		public int blowCount;

		public PhysicsCullingInfo PhysicsCullingInfo { get; set; }
	}
}

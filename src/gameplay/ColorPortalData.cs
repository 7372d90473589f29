/*
 * Holds a portal's color and the culling info that the portal engine configures after spawning the
 * portal.
 */
using fenlevio.foundation;

namespace fenlevio.gameplay
{
	public class ColorPortalData : BehaviourData<ColorPortalBehaviour>, ICullableData
	{
		public BubbleColor color;

		public PhysicsCullingInfo PhysicsCullingInfo { get; set; }
	}
}

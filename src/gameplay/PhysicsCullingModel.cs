/*
 * Shared culling state: every created culling info, the sorted queue that the controller drains,
 * and removal of an object's info.
 */
using System.Collections;
using System.Collections.Generic;

namespace fenlevio.gameplay
{
	public class PhysicsCullingModel : IInjectable
	{
		public float                            lastLevelTopY                  = float.MinValue;
		public Queue<PhysicsCullingInfo>        sortedPhysicsCullingInfoQueue;
		public List<PhysicsCullingInfo> physicsCullingDatas = new List<PhysicsCullingInfo>();

		public void RemovePhysicsCullingData(ICullableData cullableData)
		{
			PhysicsCullingInfo physicsCullingInfo = cullableData.PhysicsCullingInfo;
			if (physicsCullingInfo != null)
			{
				// Only the behaviour is cleared. The queued entry stays in place and the
				// controller skips it once it reaches the front.
				physicsCullingInfo.cullableBehaviour = null;
			}
		}
	}
}

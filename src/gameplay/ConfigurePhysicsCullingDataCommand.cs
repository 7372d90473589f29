/*
 * Creates a new culling info for a cullable data object, stores it on that object and adds it to
 * the model's list.
 */
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
	public class ConfigurePhysicsCullingDataCommand : BaseNoAllocCommand
	{
		[Inject]
		protected PhysicsCullingModel _physicsCullingModel;

		public void Execute(ICullableData cullableData)
		{
			PhysicsCullingInfo physicsCullingData = new PhysicsCullingInfo();

			cullableData.PhysicsCullingInfo = physicsCullingData;
			_physicsCullingModel.physicsCullingDatas.Add(physicsCullingData);
		}
	}
}

/*
 * Detaches an object's culling info by delegating to the model's removal method.
 */
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
	public class RemovePhysicsCullingDataCommand : BaseNoAllocCommand
	{
		[Inject]
		protected PhysicsCullingModel _physicsCullingModel;

		public void Execute(ICullableData cullableData)
		{
			_physicsCullingModel.RemovePhysicsCullingData(cullableData);
		}
	}
}

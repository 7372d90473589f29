/*
 * On each late update where the culling top Y has risen, switches culling infos to full simulation
 * from the front of the sorted queue until one lies above that line.
 */
using fenlevio.foundation;
using UnityEngine;

namespace fenlevio.gameplay
{
	public class PhysicsCullingController : BaseController
	{
		[Inject]
		protected IUpdateEngine         _updateEngine;

		[Inject]
		protected LevelScrollModel      _levelScrollModel;

		[Inject]
		protected PhysicsCullingModel _physicsCullingModel;

		/// <summary>
		/// Starts at float.MinValue so that any first reading above it counts as a rise.
		/// </summary>
		float                       lastCullingTopY = float.MinValue;

		protected override void OnPostConstruct()
		{
			_updateEngine.LateUpdateSignal.AddListener(HandleLateUpdate);
		}

		protected override void OnDeconstruct()
		{
			_updateEngine.LateUpdateSignal.RemoveListener(HandleLateUpdate);
		}

		void HandleLateUpdate(float dt)
		{
			float currentTopY = _levelScrollModel.currentCullingTopY;

			// The queue is only consumed when the line rises, so an unchanged or lower top Y does
			// nothing.
			if (currentTopY > lastCullingTopY)
			{
				lastCullingTopY = currentTopY;

				while (_physicsCullingModel.sortedPhysicsCullingInfoQueue.Count > 0)
				{
					var physicsCullingInfo = _physicsCullingModel.sortedPhysicsCullingInfoQueue.Peek();

					// some items just remove their physics culling info to save clean up steps
					if (physicsCullingInfo.cullableBehaviour == null)
					{
						_physicsCullingModel.sortedPhysicsCullingInfoQueue.Dequeue();
						continue;
					}

					// Relies on the queue being sorted by initialYPos in ascending order, because
					// the first entry above the line ends the pass. With top Y 10 and entries at
					// 4, 9 and 12, the first two are set and 12 stays queued.
					if (physicsCullingInfo.initialYPos <= lastCullingTopY)
					{
						physicsCullingInfo.SetFullSimulated();
						_physicsCullingModel.sortedPhysicsCullingInfoQueue.Dequeue();
					}
					else
					{
						break;
					}
				}
			}
		}
	}
}

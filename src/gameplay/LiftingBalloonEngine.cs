/*
 * Spawns lifting balloons from a pool, binds each to its data, joins it to its grid node's
 * rigidbody and links their culling info both ways; destroying undoes this. Each new balloon gets
 * whatever height SetLevelHeight last stored, or zero if it was never called.
 */
using Alsanor.Signals;
using fenlevio.foundation;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay
{
	public class LiftingBalloonEngine : BaseHexGridEngine, ILiftingBalloonEngine
	{
		public LiftingBalloonPool liftingBalloonPool;

		private float _levelHeight;
		/// <summary>
		/// Subtracted from the stored level height, so a height of 10 gives balloons a limit of
		/// 9.3.
		/// </summary>
		private const float LEVEL_HEIGHT_TOP_OFFSET = 0.7f;

		public Signal<LiftingBalloonData> RequestDestroyBalloonSignal { get; private set; }

		public struct CreateBalloonVO
		{
			public LiftingBalloonData balloonData;
			public TransformConfig transform;
			public float force;
		}

		public LiftingBalloonEngine()
		{
			RequestDestroyBalloonSignal = new Signal<LiftingBalloonData>();
		}

		public void CreateBalloon(CreateBalloonVO balloon)
		{
			var liftingBalloonBehaviour = liftingBalloonPool.Spawn(transform);

			var gridNodeData = balloon.balloonData.connectedGridNode;

			AttachBehaviourToData(balloon.balloonData, liftingBalloonBehaviour);

			liftingBalloonBehaviour.force = balloon.force;

			// The transform is applied before the culling setup below, so culling records the
			// balloon's final Y and not the spawn position.
			balloon.transform.ApplyTo(liftingBalloonBehaviour.transform);
			liftingBalloonBehaviour.Setup();

			liftingBalloonBehaviour.ConnectTo(GetBehaviourFromData<GridNodeBehaviour>(gridNodeData).rigidbody2DHere);

			liftingBalloonBehaviour.SetLevelHeight(_levelHeight - LEVEL_HEIGHT_TOP_OFFSET);

			balloon.balloonData.PhysicsCullingInfo.Configure(liftingBalloonBehaviour, liftingBalloonBehaviour.transform.position.y);

			// The link is made only when the node has culling info, and it goes both ways so each
			// side knows the other.
			if (gridNodeData.PhysicsCullingInfo != null)
			{
				balloon.balloonData.PhysicsCullingInfo.AddConnectedObject(gridNodeData.PhysicsCullingInfo);
				gridNodeData.PhysicsCullingInfo.AddConnectedObject(balloon.balloonData.PhysicsCullingInfo);
			}
		}

		public void DestroyBalloon(LiftingBalloonData balloon)
		{
			var liftingBalloonBehaviour = DetachDataBehaviour<LiftingBalloonData, LiftingBalloonBehaviour>(balloon);

			liftingBalloonBehaviour.Disconnect();
			liftingBalloonBehaviour.PlayDestroyAnimationAndRemoveFromPool(liftingBalloonPool);

			// The culling links are cut after the behaviour is detached and handed back for its
			// destroy animation.
			balloon.PhysicsCullingInfo.Disconnect();
		}

		public void SetLevelHeight(float levelHeight)
		{
			_levelHeight = levelHeight;
		}
	}
}

/*
 * Manages flying bubble behaviours through their data objects by creating them from a prefab under
 * this engine, launching them and tearing them down.
 */
using JetBrains.Annotations;
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
	public class FlyingBubbleEngine : BaseHexGridEngine, IFlyingBubbleEngine
	{
#pragma warning disable 649
		public FlyingBubbleBehaviour prefab;
		public ParticleSystem fairyDustParticleSystem;
#pragma warning restore 649

		public void Create(FlyingBubbleData data)
		{
			// The grid node's behaviour must already be attached to its data, since the bubble
			// snaps to it.
			var gridNodeBehaviour = GetBehaviourFromData<GridNodeBehaviour>(data.gridNode);
			var flyingBubbleBehaviour = Instantiate(prefab, transform);

			AttachBehaviourToData(data, flyingBubbleBehaviour);
			
			flyingBubbleBehaviour.ConnectToGridNode(gridNodeBehaviour);
		}

		public void StartFlying(FlyingBubbleData data)
		{
			var flyingBubbleBehaviour = GetBehaviourFromData<FlyingBubbleBehaviour>(data);
			// Every bubble shares this one particle system, and each moves it to its own position
			// before emitting.
			flyingBubbleBehaviour.StartFlying(fairyDustParticleSystem);
		}

		public void Destroy(FlyingBubbleData data)
		{
			var flyingBubbleBehaviour = GetBehaviourFromData<FlyingBubbleBehaviour>(data);
			// The behaviour is cleaned up first, which kills its tween, then detached from its
			// data and deactivated.
			flyingBubbleBehaviour.Destroy();
			DetachDataBehaviour<FlyingBubbleData, FlyingBubbleBehaviour>(data);
			flyingBubbleBehaviour.DeactivateGameObject();
		}
	}
}

/*
 * Creates spikes from a config and removes them with a sprite removal animation. Collisions that
 * the spikes' behaviours report are passed back through this engine and sent out on two signals.
 */
using Alsanor.Signals;
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
	public class SpikesEngine: BaseHexGridEngine, ISpikesEngine
	{
		public GameObject roundSpikesPrefab;
									 
		public GameObject rectangularSpikesPrefab;
									 
		
		public SpikesEngine()
		{
			// The signals are created when the engine is constructed, so listeners can subscribe
			// before Start runs.
			CollidesWithGridNodeSignal = new Signal<GridNodeData>();
			CollidesWithLiftingBalloonSignal = new Signal<LiftingBalloonData>();
		}

		private SpriteRemovalAnimatorBehaviour _spriteRemovalAnimator;



		void Start()
		{
			// RemoveSpikes uses this cached animator, so it expects Start to have already run.
			_spriteRemovalAnimator = SpriteRemovalAnimatorBehaviour.FindInstance();
		}

		public void CreateSpikes(CreateSpikesVO spikes)
		{
			SpikesData spikesData = spikes.spikesData;
			config.SpikesConfig spikesConfig = spikes.spikesConfig;

			GameObject spikesObject = null;

			// A type that is neither Round nor Rectangular leaves spikesObject null, so nothing is
			// created and no view is attached.
			if (spikesConfig.type == config.SpikesConfig.Type.Round)
				spikesObject = Instantiate(roundSpikesPrefab);
			else if (spikesConfig.type == config.SpikesConfig.Type.Rectangular)
				spikesObject = Instantiate(rectangularSpikesPrefab);

			if (spikesObject)
			{
				spikesObject.transform.SetParent(this.transform);
				spikesConfig.transform.ApplyTo(spikesObject.transform);

				SpikesBehaviour spikesBehaviour = spikesObject.GetComponent<SpikesBehaviour>();
				// Gives the behaviour a way back to this engine, so it can call the collision
				// handlers below.
				spikesBehaviour.spikesEngine = this;
				AttachBehaviourToData<SpikesBehaviour, SpikesData>(spikesData, spikesBehaviour);
			}
		}
		
		
		
		public void RemoveSpikes(SpikesData spikes)
		{
			SpikesBehaviour spikesBehaviour = DetachDataBehaviour<SpikesData, SpikesBehaviour>(spikes);

			// The animation is given the sprite renderer before the spikes object is deactivated.
			_spriteRemovalAnimator.PlayRemovalAnimation(spikesBehaviour.spriteRenderer);
			spikesBehaviour.DeactivateGameObject();
		}
		
		
		
		#region spikes commands

		/// <summary>
		/// Carries the config that chooses the prefab and transform, together with the data object
		/// the new view is attached to.
		/// </summary>
		public struct CreateSpikesVO
		{
			public config.SpikesConfig spikesConfig;
			public SpikesData spikesData;

			public CreateSpikesVO(config.SpikesConfig spikesConfig, SpikesData spikesData)
			{
				this.spikesConfig = spikesConfig;
				this.spikesData = spikesData;
			}
		}
		#endregion
		
		
		
		#region spikes behaviour collision signals
		
		public Signal<GridNodeData> CollidesWithGridNodeSignal { get; private set; }
		public Signal<LiftingBalloonData> CollidesWithLiftingBalloonSignal { get; private set; }
		
		/// <summary>
		/// Called by a spikes behaviour on contact and passed straight to the grid node signal's
		/// listeners.
		/// </summary>
		public void HandleGridNodeCollision(GridNodeData gridNodeData)
		{
			CollidesWithGridNodeSignal.Dispatch(gridNodeData);
		}
		
		public void HandleLiftingBalloonCollision(LiftingBalloonData data)
		{
			CollidesWithLiftingBalloonSignal.Dispatch(data);
		}
		
		#endregion
		
  
	}
}

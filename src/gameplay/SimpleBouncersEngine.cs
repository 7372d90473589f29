/*
 * Creates, removes and locates simple bouncers. CreateBouncer instantiates the prefab for the
 * config type under this engine, applies the config transform and attaches the behaviour to the
 * given data. DestroyBouncer detaches it, plays a sprite removal animation and deactivates it.
 */
using UnityEngine;
using fenlevio.foundation;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay
{
	public class SimpleBouncersEngine : BaseHexGridEngine, ISimpleBouncersEngine
	{
		/// <summary>
		/// Pairs a level config with the data object the created behaviour gets attached to.
		/// </summary>
		public struct CreateBouncerVO
		{
			public SimpleBouncerConfig config;
			public SimpleBouncerData data;

			public CreateBouncerVO(SimpleBouncerConfig config, SimpleBouncerData data)
			{
				this.config = config;
				this.data = data;
			}
		}
		
		public SimpleBouncersPrefabs prefabs;

		private SpriteRemovalAnimatorBehaviour _spriteRemovalAnimator;
		
		/// <summary>
		/// DestroyBouncer depends on the animator cached here, which stays unset until Start has
		/// run.
		/// </summary>
		private void Start()
		{
			_spriteRemovalAnimator = SpriteRemovalAnimatorBehaviour.FindInstance();
		}

		public void CreateBouncer(SimpleBouncersEngine.CreateBouncerVO bouncer)
		{
			SimpleBouncerBehaviour behaviour = prefabs.InstantiateBouncer(bouncer.config.type);
			behaviour.transform.SetParent(transform);
			// Names join type and id; for example, a Round bouncer with id 7 becomes
			// "BouncerRound7".
			behaviour.name = $"Bouncer{bouncer.config.type}{bouncer.config.id}";
			
			bouncer.config.transform.ApplyTo(behaviour.transform);
			
			SimpleBouncerBehaviour behaviourComponent = behaviour.GetComponent<SimpleBouncerBehaviour>();
			AttachBehaviourToData<SimpleBouncerBehaviour, SimpleBouncerData>(bouncer.data, behaviourComponent);
		}

		public void DestroyBouncer(SimpleBouncerData bouncerData)
		{
			// The data is unlinked from the behaviour before the object is animated out and
			// deactivated.
			SimpleBouncerBehaviour bouncerBehaviour = DetachDataBehaviour<SimpleBouncerData, SimpleBouncerBehaviour>(bouncerData);
			_spriteRemovalAnimator.PlayRemovalAnimation(bouncerBehaviour.spriteRenderer);
			bouncerBehaviour.DeactivateGameObject();
		}

		public Vector3 GetBouncerPosition(SimpleBouncerData bouncerData)
		{
			SimpleBouncerBehaviour bouncerBehaviour = GetBehaviourFromData<SimpleBouncerBehaviour>(bouncerData);
			return bouncerBehaviour.transform.position;
		}
	}
}

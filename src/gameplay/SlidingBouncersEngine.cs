/*
 * Creates, removes and pushes physics-driven sliding bouncers. CreateBouncer instantiates the
 * prefab for the config type under this engine and applies the config transform and rigidbody
 * settings. It then attaches the behaviour and sets up the data's physics culling from the placed
 * height. AddExplosionForceInArea applies impulses to bouncers inside a circle.
 */
using UnityEngine;
using fenlevio.foundation;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay
{
	public class SlidingBouncersEngine : BaseHexGridEngine, ISlidingBouncersEngine
	{
		public struct CreateBouncerVO
		{
			public SlidingBouncerConfig config;
			public SlidingBouncerData data;

			public CreateBouncerVO(SlidingBouncerConfig config, SlidingBouncerData data)
			{
				this.config = config;
				this.data = data;
			}
		}

		public SlidingBouncersPrefabs prefabs;

		private SpriteRemovalAnimatorBehaviour _spriteRemovalAnimator;

		private void Start()
		{
			_spriteRemovalAnimator = SpriteRemovalAnimatorBehaviour.FindInstance();
		}

		public void CreateBouncer(SlidingBouncersEngine.CreateBouncerVO bouncer)
		{
			SlidingBouncerBehaviour behaviour = prefabs.InstantiateBouncer(bouncer.config.type);
			behaviour.transform.SetParent(transform);
			behaviour.name = $"SlidingBouncer{bouncer.config.type}{bouncer.config.id}";

			bouncer.config.transform.ApplyTo(behaviour.transform);

			SlidingBouncerBehaviour behaviourComponent = behaviour.GetComponent<SlidingBouncerBehaviour>();
			AttachBehaviourToData<SlidingBouncerBehaviour, SlidingBouncerData>(bouncer.data, behaviourComponent);
			// Mass and angular drag come from the config; canRotate false freezes the body's
			// rotation.
			behaviourComponent.rigidbody2DHere.mass = bouncer.config.mass;
			behaviourComponent.rigidbody2DHere.angularDrag = bouncer.config.angularDrag;
			behaviourComponent.rigidbody2DHere.constraints =
				bouncer.config.canRotate ? RigidbodyConstraints2D.None : RigidbodyConstraints2D.FreezeRotation;

			// Runs after the config transform is applied, so culling uses the bouncer's placed
			// world height.
			bouncer.data.PhysicsCullingInfo.Configure(behaviourComponent, behaviour.transform.position.y);
		}

		public void DestroyBouncer(SlidingBouncerData bouncerData)
		{
			SlidingBouncerBehaviour bouncerBehaviour =
				DetachDataBehaviour<SlidingBouncerData, SlidingBouncerBehaviour>(bouncerData);
			_spriteRemovalAnimator.PlayRemovalAnimation(bouncerBehaviour.spriteRenderer);
			bouncerBehaviour.DeactivateGameObject();
		}

		public void AddExplosionForceInArea(CircularAreaVO area, float forceMagnitude)
		{
			// Only colliders on the BOUNCERS layer are found, and of those only ones tagged as
			// sliding bouncers are pushed.
			Collider2D[] overlapedColliders =
				Physics2D.OverlapCircleAll(area.center, area.radius, 1 << LayerMask.NameToLayer(Layers.BOUNCERS));

			foreach (Collider2D col in overlapedColliders)
			{
				if (col.CompareTag(Tags.SLIDING_BOUNCER))
				{
					SlidingBouncerBehaviour bouncer = col.GetComponent<SlidingBouncerBehaviour>();
					Vector2 direction = (Vector2) bouncer.transform.position - area.center;
					// The impulse grows linearly with distance from the centre. With radius 2 and
					// magnitude 10, a bouncer 1 unit away gets 5 and one at the edge gets 10. A
					// bouncer exactly at the centre has a zero direction and gets no push.
					float force = forceMagnitude * (direction.magnitude / area.radius);
					bouncer.rigidbody2DHere.AddForce(direction.normalized * force, ForceMode2D.Impulse);
				}
			}
		}
	}
}

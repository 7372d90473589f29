/*
 * Drives a flying bubble in two phases, and ConnectToGridNode must run before StartFlying, which
 * reads the stored node. While attached, physics is off and the bubble follows its grid node each
 * frame while the node is simulated. StartFlying hinges it to the node's rigidbody, turns on
 * physics with negated gravity, shows open wings and loops a spin tween whose update emits fairy
 * dust. Destroy drops the links and kills the tween.
 */
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.Assertions;

using DG.Tweening;

using fenlevio.foundation;

namespace fenlevio.gameplay
{
	public class FlyingBubbleBehaviour : DataBehaviour<FlyingBubbleData>
	{
#pragma warning disable 649
		public Rigidbody2D rigidbody2d;
		public HingeJoint2D hingeJoint2d;

		public SpriteRenderer closedWingLeft;
		public SpriteRenderer closedWingRight;

		public SpriteRenderer openWingLeft;
		public SpriteRenderer openWingRight;

		public Transform openAppearance;
#pragma warning restore 649

		private GridNodeBehaviour _gridNodeBehaviour;
		private Sequence _flyingAnimation;
		private bool _isFlying;

		private ParticleSystem _fairyDustParticleSystem;
		private float _timeSinceLastFairyDustEmission;
		private const float GRAVITY_FACTOR = 1.5f;

		public void ConnectToGridNode(GridNodeBehaviour gridNodeBehaviour)
		{
			_gridNodeBehaviour = gridNodeBehaviour;
			
			rigidbody2d.simulated = false;
			
			closedWingLeft.enabled = true;
			closedWingRight.enabled = true;
			openWingLeft.enabled = false;
			openWingRight.enabled = false;

			transform.position = _gridNodeBehaviour.transform.position;
		}

		public void StartFlying(ParticleSystem fairyDustParticleSystem)
		{
			_fairyDustParticleSystem = fairyDustParticleSystem;
			_isFlying = true;

			hingeJoint2d.connectedBody = _gridNodeBehaviour.rigidbody2DHere;

			rigidbody2d.simulated = true;
			// Negated gravity makes the bubble rise and drag the node up. For example, a node
			// gravity scale of 1 gives -(1+1.5) = -2.5.
			rigidbody2d.gravityScale = -(_gridNodeBehaviour.rigidbody2DHere.gravityScale + GRAVITY_FACTOR);
			
			closedWingLeft.enabled = false;
			closedWingRight.enabled = false;
			openWingLeft.enabled = true;
			openWingRight.enabled = true;
			
			_flyingAnimation = TweenFactory.GameplaySequence()
				.Append(openAppearance.transform.DORotate(new Vector3(0, 360), 0.2f, RotateMode.FastBeyond360)
					.SetEase(Ease.Linear))
				.SetLoops(-1)
				.OnUpdate(SpawnFairyDust);
		}

		private void SpawnFairyDust()
		{
			var emission = _fairyDustParticleSystem.emission;
			float flyingParticlesPerSecond = emission.rateOverTime.constant;
			_timeSinceLastFairyDustEmission += Time.deltaTime;

			// Elapsed time accumulates until at least two particles are due. At 20 per second,
			// 0.12s yields 2 particles, and subtracting 0.1s carries over 0.02s.
			var amountToEmit = (int) (_timeSinceLastFairyDustEmission * flyingParticlesPerSecond);
			if (amountToEmit > 1)
			{
				_fairyDustParticleSystem.transform.position = transform.position;
				_fairyDustParticleSystem.Emit(amountToEmit);
				_timeSinceLastFairyDustEmission -= amountToEmit / flyingParticlesPerSecond;
			}
		}

		public void Destroy()
		{
			_gridNodeBehaviour = null;
			hingeJoint2d.connectedBody = null;
			
			if (_flyingAnimation != null)
			{
				_flyingAnimation.Kill();
			}
		}

		[UsedImplicitly]
		protected void Update()
		{
			// The bubble follows the node only before flying; after that the hinge joint moves it.
			if (!_isFlying && _gridNodeBehaviour != null && _gridNodeBehaviour.rigidbody2DHere.simulated)
			{
				transform.position = _gridNodeBehaviour.transform.position;
			}
		}
	}
}

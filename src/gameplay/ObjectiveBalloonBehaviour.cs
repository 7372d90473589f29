/*
 * Drives the objective balloon's lift and flame effects. Each FixedUpdate first reports any new
 * maximum height, then adjusts a lift force and applies it upward to the top rigidbody. While grid
 * contact keeps a delay running, the force ramps down toward equilibriumForce; once the delay runs
 * out, it ramps up toward elevatingForce and the top flame plays. KeepCurrentHeightAtAnyCost sets
 * a floor, and below it the force grows without a cap. The public signals are dispatched by other
 * sensors for the controller.
 */
using UnityEngine;
using fenlevio.foundation;
using Alsanor.Signals;
using System.Collections;

namespace fenlevio.gameplay
{
	public class ObjectiveBalloonBehaviour : DataBehaviour<ObjectiveBalloonData>
	{
		public ColliderEventsReporter obstaclesSensorReporter;
		public CircleSensorReporter circleSensorReporter;
		public Rigidbody2D topBalloonRigidBody;
		public Transform forceApplicationPoint;
		public PassedBubblesSensorBehaviour passedBubblesSensor;
		public ParticleSystem topFlameParticleSystem;
		public Transform leftFlameAnchor;
		public Transform rightFlameAnchor;
		public Transform sideFlameParticlesPrefab;
		public CircleCollider2D circleCollider;

		[Header("Movement Parameters")]
		public float stopGravity = -0.2f;
		public float moveGravity = -1f;
		public float equilibriumForce = 150f;
		public float elevatingForce = 300f;
		public float forceChangeValue = 10f;
		public float breakingFreeForceChangeFactor = 10f;
		public float startElevatingDelay = 0.5f;
		
		public Signal<GridNodeData, ObjectiveBalloonData> gridNodeEnterBottomSensorSignal = new Signal<GridNodeData, ObjectiveBalloonData>();
		public Signal<BreakableBouncerData, ObjectiveBalloonData> breakableBouncerEnterBottomSensorSignal = new Signal<BreakableBouncerData, ObjectiveBalloonData>();
		public Signal<ObjectiveBalloonBehaviour, float> balloonReachedNewHeightSignal = new Signal<ObjectiveBalloonBehaviour, float>();
		
		private ParticleSystem _leftFlameParticleSystem;
		private ParticleSystem _rightFlameParticleSystem;

		/// <summary>
		/// float.MinValue means there is no floor until KeepCurrentHeightAtAnyCost is called, and
		/// nothing here clears it again.
		/// </summary>
		private float _minimumHeight = float.MinValue;
		private bool _areSideFlamesPlaying;

		private float _waitForMove;
		private float _currentForce;
		private float _highestHeight;

		public void PlaySideFlameEffect()
		{
			// The flag stops overlapping coroutines, so calls made during the one-second burst are
			// ignored instead of extending it.
			if(!_areSideFlamesPlaying)
				StartCoroutine(PlaySideFlameForOneSecond());
		}

		public void KeepCurrentHeightAtAnyCost()
		{
			_minimumHeight = this.transform.position.y;
		}

		void Awake()
		{
			// Both side flames come from the same prefab. Each is parented under its anchor and
			// zeroed so it follows that anchor.
			_leftFlameParticleSystem = Instantiate(sideFlameParticlesPrefab).GetComponent<ParticleSystem>();
			_rightFlameParticleSystem = Instantiate(sideFlameParticlesPrefab).GetComponent<ParticleSystem>();

			_leftFlameParticleSystem.transform.SetParent(leftFlameAnchor.transform);
			_leftFlameParticleSystem.transform.localPosition = Vector3.zero;
			_leftFlameParticleSystem.transform.localRotation = Quaternion.identity;
			
			_rightFlameParticleSystem.transform.SetParent(rightFlameAnchor.transform);
			_rightFlameParticleSystem.transform.localPosition = Vector3.zero;
			_rightFlameParticleSystem.transform.localRotation = Quaternion.identity;

			circleSensorReporter.Configure(new[] { Layers.GRID });
			circleSensorReporter.sensorSignal.AddListener(HandleSensorSignal);

			_currentForce = equilibriumForce;
		}
		
		void Start()
		{
			_highestHeight = transform.position.y;
		}

		void OnDestroy()
		{
			circleSensorReporter.sensorSignal.RemoveListener(HandleSensorSignal);
		}
		
		void HandleSensorSignal(Collider2D otherCollision)
		{
			if (TagsHelper.IsConnectableToGrid(otherCollision.gameObject))
			{
				_waitForMove = startElevatingDelay;
			}
		}

		void FixedUpdate()
		{
			ReportNewHeightIfNeeded();
			DetermineAcceleration();
			topBalloonRigidBody.AddForce((Vector2.up) * _currentForce, ForceMode2D.Force);
		}

		void ReportNewHeightIfNeeded()
		{
			float currentHeight = transform.position.y;

			if (currentHeight > _highestHeight)
			{
				_highestHeight = currentHeight;
				balloonReachedNewHeightSignal.Dispatch(this, _highestHeight);
			}
		}

		void DetermineAcceleration()
		{
			if (this.transform.position.y < _minimumHeight)
			{
				// Below the floor, the force rises by forceChangeValue times
				// breakingFreeForceChangeFactor each step. With the defaults that is 100 per step,
				// so 150 becomes 450 after three steps. Once the balloon is back above the floor,
				// the clamp below pulls the force down to elevatingForce.
				_currentForce += forceChangeValue * breakingFreeForceChangeFactor;
			}
			else
			{
				if (_currentForce > elevatingForce)
				{
					_currentForce = elevatingForce;
				}

				if (_waitForMove > 0)
				{
					// Inside FixedUpdate, Time.deltaTime is the fixed step. At 0.02 s, the default
					// 0.5 s delay lasts 25 physics steps.
					_waitForMove -= Time.deltaTime;
				}

				if (_waitForMove <= 0)
				{
					Accelerate();
				}
				else
				{
					Decelerate();
				}
			}
		}

		void Decelerate()
		{
			// With the defaults, a force of 300 falls back to 150 in 15 steps of 10.
			if (_currentForce > equilibriumForce)
			{
				_currentForce -= forceChangeValue;
			}

			if (topFlameParticleSystem.isPlaying)
			{
				topFlameParticleSystem.Stop(true);
			}
		}

		void Accelerate()
		{
			if (_currentForce < elevatingForce)
			{
				// With the defaults, 150 climbs to 300 in 15 steps. The sound plays only when the
				// flame starts, not on every step.
				_currentForce += forceChangeValue;
			}

			if (!topFlameParticleSystem.isPlaying)
			{
				AudioEngine.Instance.PlaySFX(Sounds.Gameplay.BALLOON_ACCELERATES_CAST, false, 0, Random.Range(0.8f, 1f), Random.Range(.6f, 1f));

				topFlameParticleSystem.Play(true);
			}
		}

		IEnumerator PlaySideFlameForOneSecond()
		{
			_areSideFlamesPlaying = true;
			_leftFlameParticleSystem.Play(true);
			_rightFlameParticleSystem.Play(true);
			AudioEngine.Instance.PlaySFX(Sounds.Gameplay.BALLOON_FLAMETHROWER, false, Random.Range(0, Sounds.Gameplay.BALLOON_FLAMETHROWER_VARIATIONS), 1, 8);
			yield return new WaitForSeconds(1f);
			_leftFlameParticleSystem.Stop(true);
			_rightFlameParticleSystem.Stop(true);
			_areSideFlamesPlaying = false;
		}
	}
}

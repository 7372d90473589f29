/*
 * Pulls a bubble's rigid body toward every active magnet in range, and draws coloured lightning
 * and particles toward those magnets. It is driven from outside: OptimizedFixedUpdate applies
 * forces, and OptimizedUpdate updates the visuals. Both read the provider's active list on each
 * call. The force for each magnet is a falloff curve of the distance ratio, scaled by the magnet's
 * strength and by FORCE_SCALE. Near a magnet the drag climbs to hold the bubble in place, and it
 * returns to the default once no magnet is that close.
 */
using System.Collections.Generic;
using UnityEngine;
using fenlevio.gameplay;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay {
	public class IronMagnetInfluencedBehaviour : MonoBehaviour {
		#region Dependencies
		public Rigidbody2D rigidBody2D;
		public IronMagnetLightningEffectRenderer lightningEffect;
		public ParticleSystem particles;
		#endregion

		public IActiveMagnetsProvider magnetsProvider;

		private const float FORCE_SCALE = 1300f;
		private const float STRENGTH_LIGHT = 1f;
		private const float STRENGTH_MEDIUM = 2f;
		private const float STRENGTH_HEAVY = 4f;
		
		private const float DEFAULT_LINEAR_DRAG = .3f;
		
		private const float TOUCHING_LINEAR_DRAG = 500f;
		private const float TOUCHING_RADIUS = 1.2f;
		private const float TOUCHING_DRAG_INCREASE = TOUCHING_LINEAR_DRAG;
		
		private readonly Color COLOR_LIGHT = new Color(.5f, 1f, 1f);
		private readonly Color COLOR_MEDIUM = new Color(.5f, 1f, .5f);
		private readonly Color COLOR_HEAVY = new Color(1f, .5f, .5f);

		private readonly ColorMixer _colorMixer = new ColorMixer();

		private bool _isEnabled = true;
		
		/// <summary>
		/// Cubic Hermite curve on t from 0 to 0.9997487, clamped to its endpoint values outside
		/// that range. t = 0 gives 1.0048895. t = 0.5 gives about 0.5024 - 0.2817 + 0.0637 - 0.0001
		/// ≈ 0.284.
		/// </summary>
		private static float EvaluateHardcodedEffectCurve(float t) {
			if (t < 0f) {
				return 1.0048895f;
			}

			if (t > 0.9997487f) {
				return -2.478026E-4f;
			}
			
			// Rescales t so the end of the range maps to exactly 1.
			t /= 0.9997487f;

			float t2 = t * t;
			float t3 = t2 * t;

			float h00 = (2f * t3 - 3f * t2 + 1f);
			float h10 = t3 - 2f * t2 + t;
			float h01 = t3 - t2;
			float h11 = (-2f * t3 + 3f * t2);

			float output = h00 * 1.0048895f +
			               h10 * -2.2536054f +
			               h01 * -0.50958836f +
			               h11 * -2.478026E-4f;
			
			return output;
		}

		public void OptimizedFixedUpdate(float fixedDeltaTime) {
			// Only dynamic bodies are pulled. Any other body type gets no force and keeps its drag
			// unchanged.
			if (magnetsProvider != null && rigidBody2D.bodyType == RigidbodyType2D.Dynamic) {
				List<IronMagnetBehaviour> magnetBehaviours = magnetsProvider.ActiveMagnets;
				bool touch = false;
				if (_isEnabled && magnetBehaviours.Count > 0) {
					Vector3 forceSum = Vector3.zero;

					for (int i = 0; i < magnetBehaviours.Count; i++) {
						IronMagnetBehaviour magnetBehaviour = magnetBehaviours[i];
						IronMagnetData ironMagnetData = magnetBehaviour.data;
						var toTarget = (magnetBehaviour.transform.position - transform.position);
						float sqrDistance = toTarget.sqrMagnitude;
						
						float sqrRadius = ironMagnetData.radius * ironMagnetData.radius;
						if (sqrDistance <= sqrRadius) {
							// Despite its name, this is the plain distance-to-radius ratio,
							// between 0 and 1. For example, radius 4 and distance 2 give 0.5, so
							// the curve gives ≈0.284; medium strength doubles that to 0.569, and
							// the force is ≈739 toward the magnet.
							float sqrT = Mathf.Sqrt(sqrDistance / sqrRadius);
							float forceT = EvaluateHardcodedEffectCurve(sqrT);
							forceT *= GetScaleFromStrength(ironMagnetData.strength);
							forceSum += toTarget.normalized * forceT * FORCE_SCALE;

							// Within 1.2 units of a magnet, drag rises by 500 per second until it
							// reaches 500. With a 0.02 s fixed step that adds 10 per step.
							if (sqrDistance < TOUCHING_RADIUS * TOUCHING_RADIUS) {
								if (rigidBody2D.drag < TOUCHING_LINEAR_DRAG ) {
									rigidBody2D.drag += fixedDeltaTime * TOUCHING_DRAG_INCREASE;
								}

								touch = true;
							}
						}
					}
					rigidBody2D.AddForce(forceSum);
				}
				
				// When no magnet is within touching range, including when the bubble is disabled
				// or there are no magnets, drag snaps back to 0.3.
				if (!touch) {
					rigidBody2D.drag = DEFAULT_LINEAR_DRAG;
				}
			}
		}

		public void OptimizedUpdate(float deltaTime, float currentScreenBottom, float currentScreenTopY) {
			float yPosition = transform.position.y;
			// All visual work, including the lightning mesh update, is skipped while the bubble is
			// more than 3 units below or above the visible screen.
			if (yPosition < currentScreenBottom - 3f || yPosition > currentScreenTopY + 3f) {
				return;
			}
			
			if (magnetsProvider != null) {
				var magnetBehaviours = magnetsProvider.ActiveMagnets;

				// The lightning data and the mixed colour are rebuilt on each call, with one bolt
				// per magnet in range, coloured by its strength.
				lightningEffect.BeginUpdateData();
				_colorMixer.Reset();
				for (int i = 0; i < magnetBehaviours.Count; i++) {
					IronMagnetBehaviour magnetBehaviour = magnetBehaviours[i];
					IronMagnetData ironMagnetData = magnetBehaviour.data;

					float sqrDistance = (magnetBehaviour.transform.position - transform.position).sqrMagnitude;
					float sqrRadius = ironMagnetData.radius * ironMagnetData.radius;

					if (sqrDistance <= sqrRadius) {
						Color color = GetColorFromStrength(ironMagnetData.strength);
						lightningEffect.AddLightning(magnetBehaviour.transform.position, transform.position, color);
						_colorMixer.AddColor(color);
					}
				}

				// Particles take the blend of the in-range colours and start if needed. They stop
				// once no magnet is in range.
				if (_colorMixer.ColorCount > 0) {
					var main = particles.main;
					main.startColor = _colorMixer.MixedColor;

					if (!particles.isPlaying) {
						particles.Play();
					}
				}
				else if (_colorMixer.ColorCount <= 0 && !particles.isStopped) {
					particles.Stop();
				}
			}

			lightningEffect.UpdateMesh(deltaTime);
		}

		void OnDisable() {
			if (lightningEffect != null && lightningEffect.gameObject != null) {
	            lightningEffect.gameObject.SetActive(false);	
			}
		}
		
		#region Private helper methods
		private static float GetScaleFromStrength(IronMagnetStrength strength) {
			switch (strength) {
				case IronMagnetStrength.Light:
					return STRENGTH_LIGHT;
	            case IronMagnetStrength.Medium:
	                return STRENGTH_MEDIUM;  
	            case IronMagnetStrength.Heavy:
	                return STRENGTH_HEAVY;
				default:
					// An unknown strength is logged and adds zero force.
					SBDebug.LogError("Unsupported Magnet Strength", strength.ToString());
					return 0f;
			}
		}

		private Color GetColorFromStrength(IronMagnetStrength strength) {
			switch (strength) {
				case IronMagnetStrength.Light:
					return COLOR_LIGHT;
	            case IronMagnetStrength.Medium:
	                return COLOR_MEDIUM;  
	            case IronMagnetStrength.Heavy:
	                return COLOR_HEAVY;
				default:
					SBDebug.LogError("Unsupported Magnet Strength", strength.ToString());
					return Color.white;
			}
		}
		#endregion

		/// <summary>
		/// Stops further forces from being applied. The drag reset and the visual updates still
		/// run.
		/// </summary>
		public void Disable() {
			_isEnabled = false;
		}
	}
}

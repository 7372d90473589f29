using UnityEngine;

namespace fenlevio.gameplay
{
	/// <summary>
	/// Emits pop splashes and sparkles for anti-gravity add-ons, one particle per call.
	/// </summary>
	public class AntiGravityAddOnEffectParticleSystems : MonoBehaviour
	{
		public void Awake()
		{
			// Emit parameters are built once and reused, so each emit only changes position and
			// colour.
			splashSystemEmitParams = new ParticleSystem.EmitParams()
			                         {
										 applyShapeToPosition = true
							         };
			
			sparkleEffectEmitParams = new ParticleSystem.EmitParams()
			{
				applyShapeToPosition = true
			};
		}
		public void PlayPopParticles(BubbleColor bubbleColor, Vector3 position)
		{
			position -= transform.position; // Compensate the particle emit location by our position, since we are a child and share our coordinates with the parent.
			splashSystemEmitParams.position = position;
			splashSystemEmitParams.startColor = bubbleColor.ToColor();
			splashParticleSystem.Emit(splashSystemEmitParams, 1);
		}

		public void PlaySparkle(Vector3 position)
		{
			position -= transform.position; // Compensate the particle emit location by our position, since we are a child and share our coordinates with the parent.
			// The sparkle is jittered randomly within a sphere of radius 0.3 around the bubble.
			sparkleEffectEmitParams.position = position + UnityEngine.Random.insideUnitSphere * 0.3f;
			sparkleEffectSystem.Emit(sparkleEffectEmitParams, 1);
		}

		public ParticleSystem splashParticleSystem;
		public ParticleSystem sparkleEffectSystem;
		
		private ParticleSystem.EmitParams splashSystemEmitParams;
		private ParticleSystem.EmitParams sparkleEffectEmitParams;
	}
}

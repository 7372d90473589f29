/*
 * Plays a one-off bubble burst by emitting particles straight into five particle systems at a
 * given point. All systems share one set of emit params, tinted with the bubble's color, except
 * the wave, which is emitted in white.
 */
using UnityEngine;
using Random = UnityEngine.Random;

namespace fenlevio.gameplay {
    public class BubbleExplosionParticleSystems : MonoBehaviour {
        public ParticleSystem splashParticleSystem;
        public ParticleSystem waveParticleSystem;
        public ParticleSystem bubblesParticleSystem;
        public ParticleSystem tinyBitsParticleSystem;
        public ParticleSystem explosionParticleSystem;

        public void PlayBubbleExplosion(BubbleColor bubbleColor, Vector3 position) {
            // Turns the world point into an offset from this object's position before it is used
            // as the emit position.
            position -= transform.position;
            var color = BubbleColorExensions.ToColor(bubbleColor);
            var emitParams =
                new ParticleSystem.EmitParams {
                    position = position,
                    startColor = color,
                    applyShapeToPosition = true
                };
            // The splash is the only optional part: it is emitted only when the roll is 25 or
            // higher.
            if (Reusables.Random.XorShiftRandom.Range(0, 100) >= 25) {
                splashParticleSystem.Emit(emitParams, 1);
            }
            // Unity's integer Random.Range excludes its max, so this emits 8–11 tiny bits and 2–3
            // bubbles.
            tinyBitsParticleSystem.Emit(emitParams, Random.Range(8, 12));
            bubblesParticleSystem.Emit(emitParams, Random.Range(2, 4));
            explosionParticleSystem.Emit(emitParams, 1);            
            // The wave is emitted last because startColor is changed on the shared params; every
            // earlier emit uses the bubble color.
            emitParams.startColor = Color.white;
            waveParticleSystem.Emit(emitParams, 1);
        }
    }
}

/*
 * Emits glow particles from a fixed point in bursts, ticked by a shared GlowLightSystem that it
 * joins in Start and leaves in OnDestroy. Each burst is sequenceLength emits spaced by a
 * randomized delay, followed by an extra randomized break. The emit position is read once in
 * Start, so moving the object later does not move the particles.
 */
using UnityEngine;

[ExecuteInEditMode]
public class GlowLightBehaviour : MonoBehaviour {
    public float breakBetweenSequences;
    public float breakBetweenSequencesSpread;
    public GlowLightSystem glowLightSystem;

    /// <summary>
    /// (Random.value - 0.5) * spread adds up to half the spread either way: delay 5 with spread 2
    /// gives 4 to 6 seconds, and the same holds for lifetime, size and the break.
    /// </summary>
    public float delayBetweenParticleSpawns = 5;
    public float delayBetweenParticleSpawnsSpread = 2;
    public float lifetime = 10;
    public float lifetimeSpread = 2;
    public float size = 0.2f;
    public float sizeSpread = 0.1f;

    public int sequenceLength = 1;
    public Color32 color = new Color32(178, 180, 70, 206);

    ParticleSystem.EmitParams _emitParams;
    float _timeToNextEmit;
    int _emitsLeftInSequence;

    void Start() {
        _emitParams = new ParticleSystem.EmitParams();
        glowLightSystem.RegisterGlowLight(this);
        _emitParams.position = transform.position;
        // Zero lets the first tick with a positive deltaTime emit immediately.
        _timeToNextEmit = 0;
        _emitsLeftInSequence = sequenceLength;
    }

    float TimeToNextEmit() {
        return delayBetweenParticleSpawns + (Random.value - 0.5f) * delayBetweenParticleSpawnsSpread;
    }

    public void OptimizedUpdate() {
        _timeToNextEmit -= Time.deltaTime;

        if (_timeToNextEmit < 0) {
            _emitParams.startSize = size + (Random.value - 0.5f) * sizeSpread;
            _emitParams.startColor = color;
            _emitParams.startLifetime = lifetime + (Random.value - 0.5f) * lifetimeSpread;

            glowLightSystem.Emit(_emitParams);

            _emitsLeftInSequence--;
            _timeToNextEmit = TimeToNextEmit();

            // A burst ends here: the counter refills and the break is added on top of the normal
            // delay just set.
            if (_emitsLeftInSequence == 0) {
                _emitsLeftInSequence = sequenceLength;
                _timeToNextEmit += breakBetweenSequences + (Random.value - 0.5f) * breakBetweenSequencesSpread;
            }
        }
    }

    void OnDestroy() {
        glowLightSystem.DeregisterGlowLight(this);
    }
}

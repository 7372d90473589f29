using UnityEngine;

/// <summary>
/// Particles that are used outside of the world camera don't look good when they use Time.deltaTime
/// instead of Time.unscaledDeltaTime. This behaviour simulates them with unscaled time while the game is paused.
/// </summary>
public class UiParticlesBehaviour : MonoBehaviour
{
    public ParticleSystem particles;

    private bool simulatedWhilePaused;

    void Update()
    {
        // Only while the time scale is zero; otherwise the normal update already advances the
        // particles, and simulating too would double their speed.
        if(!particles.isStopped && Time.timeScale <= 0f) {
            particles.Simulate(Time.unscaledDeltaTime, true, false);
            simulatedWhilePaused = true;
        } else if(simulatedWhilePaused && Time.timeScale > 0f) {
            simulatedWhilePaused = false;
            if(particles.isPaused) {
                particles.Play(true);
            }
        }
    }
}

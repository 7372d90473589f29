/*
 * Animates a pooled bomb in two phases. PlayPreExplosion records the appearance's scale and grows
 * it 2.5 times over 0.2 s. PlayExplosion hides the appearance, plays the particles and restores
 * the recorded scale once they are gone, so the restore relies on the pre-explosion phase having
 * run first.
 */
using fenlevio.foundation;
using DG.Tweening;
using System.Collections;
using UnityEngine;

namespace fenlevio.gameplay
{
  public class BombBehaviour : PowerUpBehaviour
  {
    public ParticleSystem explosionParticleSystem;
    public GameObject appearance;

    private const float EXPLOSION_DELAY = 0.2f;
    private const float BOMB_SCALE = 2.5f;

    private Vector3 _originalScale;

    public Coroutine PlayPreExplosion()
    {
      return StartCoroutine(PreExplosionRoutine());
    }

    public Coroutine PlayExplosion()
    {
      return StartCoroutine(ExplosionRoutine());
    }

    protected override void OnSpawnedFromPool()
    {
      appearance.SetActive(true);
    }

    private IEnumerator PreExplosionRoutine()
    {
      // Saved here so that ExplosionRoutine can undo the 2.5 times growth before the bomb is
      // reused.
      _originalScale = appearance.transform.localScale;
      yield return TweenFactory.GameplaySequence()
        .Append(appearance.transform.DOScale(appearance.transform.localScale * BOMB_SCALE, EXPLOSION_DELAY).SetEase(Ease.InSine))
        .SetAutoKill(true)
        .WaitForCompletion();
    }

    private IEnumerator ExplosionRoutine()
    {
      AudioEngine.Instance.PlaySFX(Sounds.Gameplay.DYNAMITE_EXPLOSION);
      
      appearance.SetActive(false);

      explosionParticleSystem.Play();

      // The returned coroutine finishes only when every particle has died, so callers can wait for
      // the whole explosion.
      while (explosionParticleSystem.IsAlive())
      {
        yield return null;
      }

      appearance.transform.localScale = _originalScale;
    }
  }
}

/*
 * Drives one breakable bouncer's view: it forwards collisions to a listener through a signal and
 * plays the shard animations it is told to. Crumbling is a repeatable shake, throttled in time and
 * held back until UncullCrumblingEffects runs. Explode, melt and fade-out are terminal: they
 * disable the collider first and return coroutines, so the caller can remove the bouncer after
 * they finish.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Alsanor.Signals;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
  public class BreakableBouncerBehaviour : DataBehaviour<BreakableBouncerData>
  {
    /// <summary>
    /// Carries the bouncer data and the raw collision to the engine, which chooses between
    /// crumbling and exploding.
    /// </summary>
    public readonly Signal<BreakableBouncerData, Collision2D> bouncerCollidedSignal =
      new Signal<BreakableBouncerData, Collision2D>();

    public Collider2D collider2d;

    public List<SpriteRenderer> shardSpriteList;
    public ParticleSystem crumbleParticleSystem;
    public ParticleSystem explosionParticleSystem;
    public ParticleSystem meltParticleSystem;

    Sequence _crumbleSequence;
    float _lastCrumbleTime;

    /// <summary>
    /// Stays false until the bouncer has entered the screen, so impacts before that play no crumble
    /// effects.
    /// </summary>
    bool _isCrumblingEnabled;

    const float MIN_CRUMBLE_INTERVAL = 1.5f;

    void OnCollisionEnter2D(Collision2D collision)
    {
      bool isActiveInHierarchy = collision.gameObject.activeInHierarchy &&
                                 gameObject.activeInHierarchy;
      if ( !isActiveInHierarchy )
      {
        return;
      }

      if ( data != null )
      {
        bouncerCollidedSignal.Dispatch(data, collision);
      }
    }

    public void UncullCrumblingEffects()
    {
      _isCrumblingEnabled = true;
    }

    public void PlayCrumbleAnimation()
    {
      // Throttle: after a crumble at t = 10 s, the next may start at t >= 11.5 s. Because the
      // field starts at 0, none plays before 1.5 s of game time.
      bool timeBetweenCrumbles = Time.time - _lastCrumbleTime >= MIN_CRUMBLE_INTERVAL;
      if ( timeBetweenCrumbles && _isCrumblingEnabled )
      {
        _lastCrumbleTime = Time.time;
        StartCoroutine(CrumbleAnimationRoutine());
      }
    }


    public Coroutine PlayExplodeAnimation()
    {
      return StartCoroutine(ExplodeAnimationRoutine());
    }

    public Coroutine PlayMeltAnimation()
    {
      return StartCoroutine(MeltAnimationRoutine());
    }

    public Coroutine PlayFadeOutAnimation()
    {
      return StartCoroutine(FadeOutAnimationRoutine());
    }

    IEnumerator CrumbleAnimationRoutine()
    {
      if ( _crumbleSequence != null )
      {
        // Jumps the previous shake to its end so two shakes never rotate the same shards at once.
        _crumbleSequence.Complete(true);
      }

      var sequence = foundation.TweenFactory.GameplaySequence();
      foreach ( SpriteRenderer shardSprite in shardSpriteList )
      {
        // Runs a 0.2 s shake with strength 10, vibrato 10 and randomness 90, fading out toward the
        // shard's starting rotation.
        sequence.Insert(0, shardSprite.transform.DOShakeRotation(0.2f, 10, 10, 90f , true));
      
      }

      _crumbleSequence = sequence;
      crumbleParticleSystem.Play();
      AudioEngine.Instance.PlaySFX(Sounds.Gameplay.BREAKABLE_BOUNCER_BOUNCE, false, 0, Random.Range(.9f,1.1f));

      yield return sequence.WaitForCompletion();
    }


    IEnumerator ExplodeAnimationRoutine()
    {
      // Turned off first so no further collisions reach the engine while the pieces fly apart.
      collider2d.enabled = false;

      var sequence = foundation.TweenFactory.GameplaySequence();
      foreach ( SpriteRenderer shardSprite in shardSpriteList )
      {
        sequence.Insert(0, shardSprite.transform.DORotate(new Vector3(0, 0, Random.Range(-360f, 360f)), 0.5f)
                                     .SetEase(Ease.OutSine));
        // Each shard moves to five times its local offset, so (0.2, -0.1) ends at (1, -0.5),
        // spreading the shards outward from the centre.
        sequence.Insert(0, shardSprite.transform.DOLocalMoveX(shardSprite.transform.localPosition.x * 5, 0.5f)
                                     .SetEase(Ease.OutSine));
        sequence.Insert(0, shardSprite.transform.DOLocalMoveY(shardSprite.transform.localPosition.y * 5, 0.5f)
                                     .SetEase(Ease.OutSine));
        // The fade starts at 0.2 s and lasts 0.3 s, ending together with the 0.5 s movement.
        sequence.Insert(0.2f, shardSprite.DOFade(0, 0.3f));
      }

      explosionParticleSystem.Play();
      AudioEngine.Instance.PlaySFX(Sounds.Gameplay.BREAKABLE_BOUNCER_HIT, false, 0, Random.Range(.9f,1.1f));

      yield return new WaitForParticleSystem(explosionParticleSystem);
      yield return sequence.WaitForCompletion();
    }

    IEnumerator MeltAnimationRoutine()
    {
      collider2d.enabled = false;

      var sequence = foundation.TweenFactory.GameplaySequence();
      foreach ( SpriteRenderer shardSprite in shardSpriteList )
      {
        // This is a relative move: each shard drops two units from wherever it is while shrinking
        // to zero.
        sequence.Insert(0, shardSprite.transform.DOMoveY(-2, 0.5f).SetRelative().SetEase(Ease.InSine));
        sequence.Insert(0, shardSprite.transform.DOScale(0, 0.5f).SetEase(Ease.InSine));
        sequence.Insert(0.2f, shardSprite.DOFade(0, 0.3f));
      }

      meltParticleSystem.Play();
      AudioEngine.Instance.PlaySFX(Sounds.Gameplay.BREAKABLE_BOUNCER_MELT, false, 0, Random.Range(.9f,1.1f), 0.6f);
      
      // Also waits for any crumble particles still playing before reporting the melt as done.
      yield return new WaitForParticleSystem(crumbleParticleSystem);
      yield return new WaitForParticleSystem(meltParticleSystem);
      yield return sequence.WaitForCompletion();
    }

    IEnumerator FadeOutAnimationRoutine()
    {
      collider2d.enabled = false;

      var sequence = foundation.TweenFactory.GameplaySequence();
      foreach ( SpriteRenderer spriteRenderer in shardSpriteList )
      {
        sequence.Insert(0, spriteRenderer.transform.DOScale(MIN_CRUMBLE_INTERVAL, 0.3f).SetEase(Ease.InSine));
        sequence.Insert(0, spriteRenderer.DOFade(0, 0.3f));
      }

      yield return new WaitForParticleSystem(crumbleParticleSystem);
      yield return sequence.WaitForCompletion();
    }
  }
}

/*
 * Drives a pooled arrow power-up made of a can, two covers and two projectiles. Spawning resets
 * every visual part and both projectiles, then turns the rotation container to a random multiple
 * of 60 degrees, and AdvanceRotation steps it on by one. PlayLaunch runs a coroutine that pops the
 * can, plays sound and particles, and kicks off both projectiles. It then subscribes the caller's
 * collision handler to both and tweens a shared speed from 5 to 40, pushing it into the
 * projectiles every frame. The handler is removed once that sequence stops playing, so collisions
 * reach the caller only during the launch.
 */
using DG.Tweening;
using fenlevio.foundation;
using System.Collections;
using UnityEngine;
using Reusables.Random;

namespace fenlevio.gameplay
{
  public class ArrowBehaviour : PowerUpBehaviour
  {
    /// <summary>
    /// Six steps of 60 degrees make a full turn, so every step index maps to a distinct
    /// orientation.
    /// </summary>
    public const int ROTATION_STEP_COUNT = 6;
    private const float ROTATION_STEP_ANGLE = 60;
    private const float INITIAL_SPEED = 5f;
    private const float FINAL_SPEED = 40f;

    public Transform rotationContainer;
    public ArrowProjectileBehaviour leftSnake;
    public ArrowProjectileBehaviour rightSnake;
    public SpriteRenderer can;
    public SpriteRenderer leftCover;
    public SpriteRenderer rightCover;

    private float _speed;
    private float _rotationStep;

    public Coroutine PlayLaunch(IArrowPowerUpParticles particles, System.Action<Collider2D, ArrowProjectileBehaviour> collisionHandlerCallback)
    {
      return StartCoroutine(PlayLaunchRoutine(particles, collisionHandlerCallback));
    }

    public void AdvanceRotation()
    {
      // The modulo wraps the index, so step 5 goes back to 0 and the target angle stays within 0
      // to 300 degrees.
      _rotationStep = (_rotationStep + 1) % ROTATION_STEP_COUNT;

      TweenFactory.GameplaySequence().Join(rotationContainer.DOLocalRotate(new Vector3(0, 0, _rotationStep * ROTATION_STEP_ANGLE), 0.1f));
    }
    
    protected override void OnSpawnedFromPool()
    {
      can.transform.localScale = Vector3.one;
      can.color = Color.white;
      leftCover.transform.localPosition = Vector3.zero;
      leftCover.transform.localRotation = Quaternion.identity;
      rightCover.transform.localPosition = Vector3.zero;
      rightCover.transform.localRotation = Quaternion.identity;
      leftCover.color = Color.white;
      rightCover.color = Color.white;

      leftSnake.SetToSpawnedState();
      rightSnake.SetToSpawnedState();

      // Picks a random starting orientation each time the arrow leaves the pool; the step is
      // stored as a float and multiplied by 60 for the angle.
      _rotationStep = XorShiftRandom.Range(0, ROTATION_STEP_COUNT);
      TweenFactory.GameplaySequence().Join(rotationContainer.DOLocalRotate(new Vector3(0, 0, _rotationStep * ROTATION_STEP_ANGLE), 0.1f, RotateMode.FastBeyond360));
    }

    IEnumerator PlayLaunchRoutine(IArrowPowerUpParticles particles, System.Action<Collider2D, ArrowProjectileBehaviour> collisionHandlerCallback)
    {
      // Reset on every launch, because the previous launch left the value tweened up to 40.
      _speed = INITIAL_SPEED;

      // The launch itself waits until the can has grown to 1.2 over 0.1 s.
      yield return TweenFactory.GameplaySequence()
        .Append(can.transform.DOScale(1.2f, 0.1f).SetEase(Ease.InQuad))
        .WaitForCompletion();

      AudioEngine.Instance.PlaySFX(Sounds.Gameplay.ArrowPowerup.LAUNCH);

      particles.PlayExplosion(can.transform.position, can.transform.rotation);
      leftSnake.KickOff(_speed);
      rightSnake.KickOff(_speed);
      // The handler is subscribed only after both projectiles are moving, and it receives which
      // projectile hit.
      leftSnake.collisionSignal.AddListener(collisionHandlerCallback);
      rightSnake.collisionSignal.AddListener(collisionHandlerCallback);

      // Every Join starts at time zero, so the sequence lasts as long as its longest tween, the 3
      // s speed ramp. The Insert calls fade each cover during the last 0.1 s of its 0.3 s flight.
      var tween = TweenFactory.GameplaySequence()
        .Join(can.DOFade(0, 0.2f))
        .Join(can.transform.DOScale(1.5f, 0.2f).SetEase(Ease.OutQuad))
        .Join(DOTween.To(() => _speed, x => _speed = x, FINAL_SPEED, 3.0f).SetEase(Ease.OutQuad))
        .Join(leftCover.transform.DOLocalMoveX(5.0f, 0.3f).SetRelative().SetEase(Ease.OutQuad))
        .Join(leftCover.transform.DOLocalMoveY(-5.0f, 0.3f).SetRelative().SetEase(Ease.InQuad))
        .Join(leftCover.transform.DORotate(new Vector3(0, 0, 600), 0.3f, RotateMode.FastBeyond360).SetEase(Ease.OutQuad))
        .Join(rightCover.transform.DOLocalMoveX(-5.0f, 0.3f).SetRelative().SetEase(Ease.OutQuad))
        .Join(rightCover.transform.DOLocalMoveY(-5.0f, 0.3f).SetRelative().SetEase(Ease.InQuad))
        .Join(rightCover.transform.DORotate(new Vector3(0, 0, 600), 0.3f, RotateMode.FastBeyond360).SetEase(Ease.OutQuad))
        .Insert(0.2f, leftCover.DOFade(0, 0.1f))
        .Insert(0.2f, rightCover.DOFade(0, 0.1f));

      // Each frame the projectiles' velocity is rescaled to the current eased speed, so their
      // direction is kept while the speed rises toward 40.
      while (tween.IsPlaying())
      {
        leftSnake.SetSpeed(_speed);
        rightSnake.SetSpeed(_speed);
        yield return null;
      }

      // After about 3 s the caller stops receiving collisions, even though the projectiles may
      // still be moving.
      leftSnake.collisionSignal.RemoveListener(collisionHandlerCallback);
      rightSnake.collisionSignal.RemoveListener(collisionHandlerCallback);
    }
  }
}

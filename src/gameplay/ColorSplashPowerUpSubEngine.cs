/*
 * Runs the color splash power-up's visuals. Activation hides the power-up sprite. A spawner is
 * then taken from the pool, attached to its data and launched with a particle burst tinted in its
 * color, flown to a bubble, and finally killed, despawned and detached. Spawner data is the handle
 * between calls, and every later method resolves the behaviour from it. LaunchSpawnerAnimation
 * must therefore come first and KillSpawnerAnimation last.
 */
using fenlevio.foundation;
using UnityEngine;
using System.Collections;
using DG.Tweening;

namespace fenlevio.gameplay
{
   public class ColorSplashPowerUpSubEngine : BaseEngine, IColorSplashPowerUpSubEngine
   {
     public ColorSplashSpawnerPool spawnerPool;
     public ParticleSystem activationParticleSystem;

     public void PlayActivation(ColorSplashPowerUpData colorSplashPowerUpData)
      {
        var behaviour = GetBehaviourFromData<PowerUpBehaviour>(colorSplashPowerUpData.PowerUpData).ColorSplashBehaviour;
        behaviour.Hide();
     }

      public Coroutine LaunchSpawnerAnimation(ColorSplashSpawnerData spawnerData, Vector2 position)
      {
        var spawnerBehaviour = spawnerPool.Spawn(transform);
        spawnerBehaviour.transform.position = position;
        // Attached before the animation starts so that the other methods can resolve this spawner
        // from its data straight away.
        AttachBehaviourToData(spawnerData, spawnerBehaviour);
        return StartCoroutine(LaunchSpawnerAnimationRoutine(spawnerBehaviour));
      }

      public Coroutine FlyToBubble(ColorSplashSpawnerData spawnerData, BubbleData bubbleData)
      {
        return StartCoroutine(FlyToBubbleAndPlaySpawnAnimationRoutine(spawnerData, bubbleData));
     }

      public Coroutine KillSpawnerAnimation(ColorSplashSpawnerData spawnerData)
      {
        return StartCoroutine(KillSpawnerAnimationRoutine(spawnerData));
     }

      public Vector2 GetSpawnerPosition(ColorSplashSpawnerData spawnerData)
      {
        return GetBehaviourFromData<ColorSplashSpawnerBehaviour>(spawnerData).transform.position;
      }

      public void PlayColorAnimation(ColorSplashSpawnerData spawnerData, BubbleData bubbleData)
      {
         var behaviour = GetBehaviourFromData<ColorSplashSpawnerBehaviour>(spawnerData);
         var bubbleBehaviour = GetBehaviourFromData< BubbleBehaviour>(bubbleData);
         behaviour.PlayColorChangeAnimation(spawnerData.color, bubbleBehaviour.transform.position);
      }

      IEnumerator LaunchSpawnerAnimationRoutine(ColorSplashSpawnerBehaviour behaviour)
      {
         // Only one activation particle system is shared by all spawners; it is tinted with each
         // spawner's color and moved to it, so a later launch replays it at the new spot.
         var main = activationParticleSystem.main;
         main.startColor = behaviour.data.color.ToColor();
         activationParticleSystem.transform.position = behaviour.transform.position;
         activationParticleSystem.Play();
         yield return behaviour.PlayStartAnimation();
      }

      IEnumerator FlyToBubbleAndPlaySpawnAnimationRoutine(ColorSplashSpawnerData spawnerData, BubbleData bubbleData)
      {
         var spawnerBehaviour = GetBehaviourFromData<ColorSplashSpawnerBehaviour>(spawnerData);
         var bubbleBehaviour = GetBehaviourFromData<BubbleBehaviour>(bubbleData);
        
        Vector3 startPosition = spawnerBehaviour.transform.position;
        var distance  = (bubbleBehaviour.transform.position - startPosition).magnitude;
        // Flight takes 0.1 s per unit of distance, so a bubble 8 units away is reached in 0.8 s;
        // at zero distance the loop is skipped and the spawner just snaps into place.
        var flyTime = distance * 0.1f;
        float time = 0.0f;
        while (time < flyTime)
        {
          var oldPosition = spawnerBehaviour.transform.position;
          // The bubble's position is read each frame, so a moving target is followed, while the
          // start position stays fixed for the interpolation.
          var position = Vector3.Lerp(startPosition, bubbleBehaviour.transform.position, time / flyTime);
          spawnerBehaviour.transform.position = position;
          var delta = position - oldPosition;
          // A zero step is skipped because there would be no direction to face.
          if (delta.x != 0.0f || delta.y != 0.0f)
          {
            // Each moving frame starts a new 0.1 s tween that turns the spawner's up axis toward
            // its motion, which smooths the facing.
            TweenFactory.GameplaySequence()
              .Append(DOTween.To(()=> spawnerBehaviour.transform.up, v => spawnerBehaviour.transform.up = v, delta, 0.1f).SetEase(Ease.InOutQuad));
          }
          time += Time.deltaTime;
          yield return null;
        }
        // The loop ends before the lerp fraction reaches 1, so the final position is set exactly
        // here.
        spawnerBehaviour.transform.position = bubbleBehaviour.transform.position;
      }

      IEnumerator KillSpawnerAnimationRoutine(ColorSplashSpawnerData spawnerData)
      {
         var behaviour = GetBehaviourFromData<ColorSplashSpawnerBehaviour>(spawnerData);
         yield return behaviour.PlayKillAnimation();
        // Returned to the pool only after the kill animation, then detached so the data no longer
        // resolves to this reused object.
        spawnerPool.Despawn(behaviour);
        DetachDataBehaviour<ColorSplashSpawnerData, ColorSplashSpawnerBehaviour>(spawnerData);
      }
   }
}

/*
 * Bridges bomb power-up data to its visual. Each call finds the PowerUpBehaviour attached to the
 * data, takes its BombBehaviour and yields on that bomb's own coroutine. The Coroutine handed back
 * therefore completes only when the bomb's animation does, which lets callers sequence the
 * pre-explosion and explosion phases.
 */
using UnityEngine;
using System.Collections;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
   public class BombPowerUpSubEngine : BaseEngine, IBombPowerUpSubEngine
   {
      public Coroutine PlayPreExplosion(BombPowerUpData bombPowerUpData)
      {
        return StartCoroutine(PreExplosionRoutine(bombPowerUpData));
      }

      public Coroutine PlayExplosion(BombPowerUpData bombPowerUpData)
      {
        return StartCoroutine(ExplosionRoutine(bombPowerUpData));
      }

      static IEnumerator PreExplosionRoutine(BombPowerUpData bombPowerUpData)
      {
        // Both routines are static, so the lookup they use must be static on BaseEngine.
        var bombBehaviour = GetBehaviourFromData<PowerUpBehaviour>(bombPowerUpData.PowerUpData).BombBehaviour;
        yield return bombBehaviour.PlayPreExplosion();
      }

      static IEnumerator ExplosionRoutine(BombPowerUpData bombPowerUpData)
      {
         var bombBehaviour = GetBehaviourFromData<PowerUpBehaviour>(bombPowerUpData.PowerUpData).BombBehaviour;
         yield return bombBehaviour.PlayExplosion();
      }
   }
}

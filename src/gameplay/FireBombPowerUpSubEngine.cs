/*
 * Links fire bomb data to its behaviours. PlayActivation finds the power-up behaviour for the data
 * and returns its activation coroutine. AddBurningEffectToBubble spawns a pooled burning effect
 * under the bubble's transform, links it to the effect data and starts it.
 * RemoveBurningEffectFromBubble finds that effect by the same data, moves it under this engine,
 * plays its stop, then unlinks it and returns it to the pool.
 */
using System.Collections;
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
public class FireBombPowerUpSubEngine : BaseEngine, IFireBombPowerUpSubEngine
{
	#region Prefab References

	[Inject] public BurningEffectPool burningEffectPool;

	#endregion

	#region Public Methods

	public Coroutine PlayActivation(FireBombPowerUpData fireBombPowerUpData)
	{
		FireBombBehaviour fireBombBehaviour = GetBehaviourFromData<PowerUpBehaviour>(fireBombPowerUpData.PowerUpData).FireBombBehaviour;
		return fireBombBehaviour.PlayActivation();
	}

	public void AddBurningEffectToBubble(FireBombBurningEffectData effectData, Vector2 burnOrigin)
	{
		BubbleBehaviour bubbleBehaviour = GetBehaviourFromData<BubbleBehaviour>(effectData.bubbleData);
		var effectBehaviour = burningEffectPool.Spawn(bubbleBehaviour.transform);

		// Centers the effect on the bubble it is parented to.
		effectBehaviour.transform.localPosition = Vector3.zero;
		AttachBehaviourToData(effectData, effectBehaviour);

		// Started on this engine and not returned, so the call does not wait for the projectile
		// flight.
		StartCoroutine(StartBurnEffectRoutine(effectBehaviour, burnOrigin));
	}

	public void RemoveBurningEffectFromBubble(FireBombBurningEffectData effectData)
	{
		FireBombBurningEffectBehaviour effectBehaviour = GetBehaviourFromData<FireBombBurningEffectBehaviour>(effectData);
		StartCoroutine(StopBurnEffectRoutine(effectBehaviour));
	}

	#endregion

	#region Private Methods

	private static IEnumerator StartBurnEffectRoutine(FireBombBurningEffectBehaviour effect, Vector2 burnOrigin)
	{
		yield return effect.StartBurnEffect(burnOrigin);
	}

	private IEnumerator StopBurnEffectRoutine(FireBombBurningEffectBehaviour effect)
	{
		// Reparenting to the engine means the fading effect no longer follows the bubble's
		// transform.
		effect.transform.SetParent(transform);
		yield return effect.StopBurnEffect();
		// Unlinking comes after the stop animation and before despawn, so the data still resolves
		// to this effect while it fades.
		DetachDataBehaviour<FireBombBurningEffectData, FireBombBurningEffectBehaviour>(effect.data);
		burningEffectPool.Despawn(effect);
	}

	#endregion
}
}

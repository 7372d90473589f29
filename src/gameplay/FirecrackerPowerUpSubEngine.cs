/*
 * Forwards firecracker requests to the behaviour. Each method finds the PowerUpBehaviour linked to
 * the data's PowerUpData, takes its FirecrackerBehaviour and calls launch, explosion or expiry on
 * it. The returned coroutines run on the behaviour, so callers can wait on them. Expiry ends a
 * running launch wait early.
 */
using DG.Tweening;
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
public class FirecrackerPowerUpSubEngine : BaseEngine, IFirecrackerPowerUpSubEngine
{
	public Coroutine PlayLaunchUntilCollision(FirecrackerPowerUpData firecrackerPowerUpData)
	{
		var behaviour = GetBehaviourFromData<PowerUpBehaviour>(firecrackerPowerUpData.PowerUpData);
		FirecrackerBehaviour firecrackerBehaviour = behaviour.FirecrackerBehaviour;
		return firecrackerBehaviour.PlayLaunchUntilCollision();
	}

	public Coroutine PlayExplosion(FirecrackerPowerUpData firecrackerPowerUpData)
	{
		var behaviour = GetBehaviourFromData<PowerUpBehaviour>(firecrackerPowerUpData.PowerUpData);
		FirecrackerBehaviour firecrackerBehaviour = behaviour.FirecrackerBehaviour;
		return firecrackerBehaviour.PlayExplosion();
	}

	public void ExpireFirecracker(FirecrackerPowerUpData firecrackerPowerUpData)
	{
		var behaviour = GetBehaviourFromData<PowerUpBehaviour>(firecrackerPowerUpData.PowerUpData);
		FirecrackerBehaviour firecrackerBehaviour = behaviour.FirecrackerBehaviour;
		firecrackerBehaviour.Expire();
	}
}
}

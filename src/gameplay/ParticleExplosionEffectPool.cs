/*
 * Pool of particle explosion effect behaviours, adding nothing to its base.
 */
using DG.Tweening;
using fenlevio.foundation;
using UnityEngine;

namespace fenlevio.gameplay
{
	public class ParticleExplosionEffectPool : BehaviourPool<ParticleExplosionEffectBehaviour>
	{
	}
}

/*
 * Shows shelled bubbles on the hex grid and plays their shell effects. Create places a new
 * instance at its grid node and parents it there. Destroy hides it and plays a pooled two-halves
 * explosion at its last pose. StartThrowShell flies a pooled effect to a target bubble and then
 * recycles it.
 */
using System.Collections;
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
	public class ShelledBubbleEngine : BaseHexGridEngine, IShelledBubbleEngine
	{	
		#region PREFABS

		public ShelledBubbleBehaviour prefab;
		public TwoHalfsExplosionEffectPool shelledBubbleExplosionPool;
		public ThrowShellEffectPool throwShellEffectPool;

		#endregion


		public ShelledBubbleEngine()
		{
		}

		public void Create(ShelledBubbleData shelledBubble)
		{
			ShelledBubbleBehaviour behaviour = GameObject.Instantiate (prefab);
			GridNodeBehaviour gridNodeBehaviour = GetBehaviourFromData<GridNodeBehaviour> (shelledBubble.gridNode);
			behaviour.transform.position = gridNodeBehaviour.transform.position;
			behaviour.transform.parent =  gridNodeBehaviour.transform;
			AttachBehaviourToData <ShelledBubbleBehaviour, ShelledBubbleData> (shelledBubble, behaviour);
		}

		public void Destroy(ShelledBubbleData shelledBubble){
			ShelledBubbleBehaviour behaviour = GetBehaviourFromData<ShelledBubbleBehaviour> (shelledBubble);
			// The pose is copied into a coroutine running on the engine, so the explosion still
			// plays after the bubble's object is deactivated on the next line.
			StartCoroutine (ExplosionRoutine(behaviour.transform.position, behaviour.transform.rotation));
			behaviour.DeactivateGameObject ();
		}

		IEnumerator ExplosionRoutine(Vector3 position, Quaternion rotation){
			TwoHalfsExplosionEffectBehaviour explosionBehaviour = shelledBubbleExplosionPool.Spawn (transform);
			explosionBehaviour.transform.position = position;
			explosionBehaviour.transform.rotation = rotation;
			yield return explosionBehaviour.StartEffectAnimation ();
			shelledBubbleExplosionPool.Despawn (explosionBehaviour);
		}		

		public IEnumerator StartThrowShell(Vector3 position, BubbleData target)
		{
			ThrowShellEffectBehaviour effectBehaviour = throwShellEffectPool.Spawn (transform);
			BubbleBehaviour targetBehaviour = GetBehaviourFromData<BubbleBehaviour> (target);

			effectBehaviour.transform.position = position;
			yield return effectBehaviour.StartEffectAnimation (targetBehaviour);
			// A caller yielding on this method resumes when the flight ends; the particle burst
			// and despawn continue on their own.
			StartCoroutine (DespawnThrowShellEffectRoutine (effectBehaviour, target));
		}

		IEnumerator DespawnThrowShellEffectRoutine(ThrowShellEffectBehaviour behaviour, BubbleData target)
		{
			// The target is looked up again because it may have lost its behaviour during the
			// flight; without one, the effect returns to the pool with no particles.
			if (GetBehaviourFromData<BubbleBehaviour> (target) != null) {
				behaviour.spawnShellParticleSystem.Play (true);
				yield return new WaitForParticleSystem (behaviour.spawnShellParticleSystem, true);
			}

			throwShellEffectPool.Despawn (behaviour);
		}
	}
}

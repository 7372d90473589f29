/*
 * Base for pooled overlay effects; CleanUp hands the effect back to the pool stored in
 * originatingPool.
 */
namespace fenlevio.gameplay {
	using UnityEngine;

	public class BaseOverlayEffectBehaviour : MonoBehaviour {
		[HideInInspector] public OverlayEffectsPool originatingPool;

		protected void CleanUp() {
			originatingPool.Despawn(this);
		}
	}
}

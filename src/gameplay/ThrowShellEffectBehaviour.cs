using System.Collections;
using DG.Tweening;
using UnityEngine;

namespace fenlevio.gameplay
{
	/// <summary>
	/// A shell thrown from a pigeon house: it flies in an arc onto the target bubble; the engine
	/// plays spawnShellParticleSystem where it lands.
	/// </summary>
	public class ThrowShellEffectBehaviour : MonoBehaviour
	{
		public SpriteRenderer spriteRenderer;
		public ParticleSystem spawnShellParticleSystem;
		public float flightDuration = 0.6f;
		public float jumpPower = 2f;

		/// <summary>
		/// Ends when the shell reaches the bubble; a target that is gone ends the flight where it
		/// is.
		/// </summary>
		public Coroutine StartEffectAnimation(BubbleBehaviour target)
		{
			return StartCoroutine(AnimationRoutine(target));
		}

		private IEnumerator AnimationRoutine(BubbleBehaviour target)
		{
			spriteRenderer.color = Color.white;
			if (target != null)
			{
				yield return DOTween.Sequence()
					.Insert(0f, transform.DOJump(target.transform.position, jumpPower, 1, flightDuration))
					.Insert(flightDuration * 0.8f, spriteRenderer.DOFade(0f, flightDuration * 0.2f))
					.WaitForCompletion();
			}
		}
	}
}

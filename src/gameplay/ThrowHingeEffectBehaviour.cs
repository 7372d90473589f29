using System.Collections;
using DG.Tweening;
using UnityEngine;

namespace fenlevio.gameplay
{
	/// <summary>
	/// A hinge thrown from a pigeon house: it flies in an arc to the target bubble, spinning, and
	/// returns to its pool on arrival.
	/// </summary>
	public class ThrowHingeEffectBehaviour : BaseOverlayEffectBehaviour
	{
		public SpriteRenderer spriteRenderer;
		public float flightDuration = 0.6f;
		public float jumpPower = 2f;

		/// <summary>
		/// Ends when the hinge reaches the bubble; a target that is gone ends the flight where it
		/// is.
		/// </summary>
		public IEnumerator ShowEffect(BubbleBehaviour target)
		{
			spriteRenderer.color = Color.white;
			transform.localRotation = Quaternion.identity;

			if (target != null)
			{
				yield return DOTween.Sequence()
					.Insert(0f, transform.DOJump(target.transform.position, jumpPower, 1, flightDuration))
					.Insert(0f, transform.DOLocalRotate(new Vector3(0, 0, 360f), flightDuration, RotateMode.FastBeyond360))
					.WaitForCompletion();
			}

			CleanUp();
		}
	}
}

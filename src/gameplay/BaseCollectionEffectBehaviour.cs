using System.Collections;
using UnityEngine;

namespace fenlevio.gameplay
{
	/// <summary>
	/// A collected bubble or shard: it pops out under physics, waits, then flies to the companion
	/// gauge. Subclasses choose the look and the flight.
	/// </summary>
	public abstract class BaseCollectionEffectBehaviour : MonoBehaviour
	{
		public float waitDurationBeforeFlyToGauge = 0.3f;
		public float waitDurationAfterFlyToGauge = 0.1f;
		public float flyDurationMin = 0.5f;
		public float flyDurationMax = 0.7f;
		public float flyAnimationMultiplier = 1f;
		public AnimationCurve trailAnimationCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
		public Rigidbody rigidbody;

		public virtual void Setup(BubbleColor color, bool isFloaty)
		{
		}

		/// <summary>
		/// Flies to toPosition, arriving along toDirection and leaving along velocity.
		/// </summary>
		protected virtual IEnumerator FlyAndDisappearRoutine(Vector3 toPosition, Vector3 toDirection, Vector3 velocity)
		{
			transform.position = toPosition;
			yield return null;
		}
	}
}

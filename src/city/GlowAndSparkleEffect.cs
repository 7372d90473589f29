/*
 * Runs endless looping UI animations. The glow image fades from transparent up to its authored
 * alpha and back. Two sparkles pop up in turn at random spots in a ring around this object. Start
 * is a coroutine so the second sparkle's loop can begin after a delay, which staggers it against
 * the first.
 */
using System.Collections;
using DG.Tweening;
using fenlevio.foundation;
using UnityEngine;
using UnityEngine.UI;

namespace fenlevio.city
{

	/// <summary>
	/// Attach this class to a parent rect transform. Assign all the child objects you want to animate and the effect will loop forever.
	/// </summary>
	public class GlowAndSparkleEffect : MonoBehaviour
	{
		[Header("GlowEffect")]
		public RawImage glowImage;

		[Header("Sparkle ")]
		public Image sparkle1;
		public Image sparkle2;

		public float glowDuration = 2;
		public float sparkleDuration = 1;
		public float sparkleOverlapTime = 0.2f;
		public float sparkleAreaMinRadius = 0.5f;
		public float sparkleAreaMaxRadius = 1f;

		protected IEnumerator Start()
		{
			var currentGlowColor = glowImage.color;
			// The alpha set in the editor becomes the fade target, and the image itself starts
			// fully transparent.
			var toAlpha = currentGlowColor.a;
			glowImage.color = new Color(glowImage.color.r, glowImage.color.g, glowImage.color.b, 0);
			TweenFactory.UISequence().Append(glowImage.DOFade(toAlpha, glowDuration).SetEase(Ease.InOutSine)).SetLoops(-1, LoopType.Yoyo);

			// The authored scale is saved as the pop-up target before the sparkle is shrunk to
			// zero, which hides it until its loop begins.
			var sparkle1Scale = sparkle1.transform.localScale;
			sparkle1.transform.localScale = Vector3.zero;
			// Each loop moves the sparkle to a new random spot, grows it for half the duration,
			// shrinks it for the other half, then waits sparkleDuration minus twice the overlap.
			// With defaults 1 and 0.2 that is 0.5 + 0.5 + 0.6, a 1.6 second cycle.
			TweenFactory.UISequence().AppendCallback(() => SetAtRandomSparklePosition(sparkle1.transform))
				.Append(sparkle1.transform.DOScale(sparkle1Scale, sparkleDuration / 2).SetEase(Ease.OutQuad))
				.Append(sparkle1.transform.DOScale(0, sparkleDuration / 2).SetEase(Ease.InQuad))
				.AppendInterval(sparkleDuration - (sparkleOverlapTime * 2)).SetLoops(-1);

			var sparkle2Scale = sparkle2.transform.localScale;
			sparkle2.transform.localScale = Vector3.zero;
			// Delaying sparkle2 by sparkleDuration minus the overlap (0.8 s by default) starts it
			// while sparkle1 is still shrinking. Sparkle1 runs from 0 to 1.0 s and sparkle2 from
			// 0.8 s, so they overlap by 0.2 s.
			yield return new WaitForSeconds(sparkleDuration - sparkleOverlapTime);
			TweenFactory.UISequence().AppendCallback(() => SetAtRandomSparklePosition(sparkle2.transform))
				.Append(sparkle2.transform.DOScale(sparkle2Scale, sparkleDuration / 2).SetEase(Ease.OutQuad))
				.Append(sparkle2.transform.DOScale(0, sparkleDuration / 2).SetEase(Ease.InQuad))
				.AppendInterval(sparkleDuration - (sparkleOverlapTime * 2)).SetLoops(-1);
		}

		private void SetAtRandomSparklePosition(Transform sparkleTransform)
		{
			// The random offset is added to this object's world position.
			sparkleTransform.position = transform.position + RandomPositionInMinMaxRangeCircle(sparkleAreaMinRadius, sparkleAreaMaxRadius);
		}

		private static Vector3 RandomPositionInMinMaxRangeCircle(float min, float max)
		{
			// A point on the x axis at a random distance between min and max is rotated by a
			// random angle around z. This lands it in the ring between the two radii in the XY
			// plane.
			var randomPosition = new Vector3(Random.Range(min, max), 0);
			randomPosition = Quaternion.AngleAxis(Random.value * 360, Vector3.forward) * randomPosition;

			return randomPosition;
		}
	}
}

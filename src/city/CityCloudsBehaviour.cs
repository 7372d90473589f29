/*
 * Shows or hides a pair of cloud meshes, the clouds and their shadow, and plays a reveal that
 * drives the shaders' _Reveal property on both.
 */
using System.Collections;
using UnityEngine;

namespace fenlevio.city
{
	public class CityCloudsBehaviour : MonoBehaviour
	{
		public MeshRenderer cloudsShadow;
		public MeshRenderer clouds;

		public int hideAfterLevel;

		public void SetVisible(bool isVisible)
		{
			cloudsShadow.gameObject.SetActive(isVisible);
			clouds.gameObject.SetActive(isVisible);
		}

		public bool IsVisible()
		{
			// Only the clouds object is checked, and activeInHierarchy is also false when a parent
			// is inactive.
			return clouds.gameObject.activeInHierarchy;
		}

		public Coroutine PlayRevealAnimation()
		{
			return StartCoroutine(PlayRevealAnimationRoutine());
		}

		private IEnumerator PlayRevealAnimationRoutine()
		{
			// Renderer.material gives per-renderer material instances, so the reveal affects only
			// these two meshes.
			var cloudsMaterial = clouds.material;
			var cloudsShadowMaterial = cloudsShadow.material;
			var revealId = Shader.PropertyToID("_Reveal");

			SetVisible(true);

			var t = 0f;
			while (t < 1f)
			{
				// Unscaled time keeps the one-second reveal running even when Time.timeScale is
				// zero.
				t += Time.unscaledDeltaTime;
				var reveal = Mathf.Clamp01(t / 1f);
				cloudsMaterial.SetFloat(revealId, reveal);
				cloudsShadowMaterial.SetFloat(revealId, reveal);
				yield return null;
			}

			// The clouds are hidden again once the reveal has reached 1.
			SetVisible(false);
		}
	}
}

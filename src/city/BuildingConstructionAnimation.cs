/*
 * Plays a one-off construction effect over a building node button, then removes itself. The
 * coroutine hides the button's construction site and real building sprite, copies their sprites
 * and positions onto this object's own renderers, and fires the animator's Construct trigger with
 * a sound. Once the animation has played through, it grows any resource progress bar back from
 * zero, waits for the particles to die out, shows the real building again and destroys this
 * object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using fenlevio.foundation;
using DG.Tweening;
using fenlevio.application;

namespace fenlevio.city {

public class BuildingConstructionAnimation : MonoBehaviour
{
	public SpriteRenderer animatedBuildingSpriteRenderer;
	public SpriteRenderer animatedConstructionSiteSpriteRenderer;
	public ParticleSystem particles;
	public Animator animator;

	/// <summary>
	/// Callers can yield on the returned coroutine to wait until the building is visible again and
	/// this object is gone.
	/// </summary>
	public Coroutine PlayOnBuilding(BaseBuildingNodeButton button)
	{
		return StartCoroutine(PlayOnBuildingRoutine(button));
	}
	
	IEnumerator PlayOnBuildingRoutine(BaseBuildingNodeButton button)
	{
		var buildingSpriteRenderer = button.buildingRenderer;
		var constructionSiteRenderer = button.GetPrebuiltSpriteRenderer();

		button.BeforeDeactivatingConstructionSite();
		constructionSiteRenderer.gameObject.SetActive(false);

		var resourceProgressBar = button.GetResourceProgressBar();
		if(resourceProgressBar != null) {
			resourceProgressBar.transform.localScale = Vector3.zero;
		}

		// Reparent into the building's hierarchy, then snap to the building's world position.
		transform.SetParent(buildingSpriteRenderer.transform.parent, false);
		transform.position = buildingSpriteRenderer.transform.position;
		animatedConstructionSiteSpriteRenderer.transform.position = constructionSiteRenderer.transform.position;
		animatedConstructionSiteSpriteRenderer.sprite = constructionSiteRenderer.sprite;
		animatedBuildingSpriteRenderer.sprite = button.GetBuildingBuiltSprite();

		buildingSpriteRenderer.gameObject.SetActive(false);

		animator.SetTrigger("Construct");
		AudioEngine.Instance.PlaySFX(Sounds.City.BUILDING_BUILT);

		//Kind of hack, because animator.GetCurrentAnimatorStateInfo(0).normalizedTime seems to be inaccurate
		//during first frame after activating the animator.
		yield return null; 

		// Waits until the current state on layer 0 has played through once (normalizedTime reaches
		// 1).
		while(animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1f) {
			yield return null;
		}

		if(resourceProgressBar != null) {
			float t = 0f;
			const float SCALE_AUX_ELEMENTS_DURATION = 0.3f;
			// Grows the bar from 0 to full scale over 0.3 s; Clamp01 caps the last frame, e.g. t =
			// 0.32 gives scale 1.
			while(t < SCALE_AUX_ELEMENTS_DURATION) {
				t += Time.deltaTime;
				var targetScale = Mathf.Clamp01(t / SCALE_AUX_ELEMENTS_DURATION);
				resourceProgressBar.transform.localScale = targetScale * Vector3.one;

				yield return null;
			}
		}

		// The real building stays hidden until every remaining particle has died.
		while(particles.particleCount > 0) {
			yield return null;
		}

		buildingSpriteRenderer.gameObject.SetActive(true);

		Destroy(gameObject);
	}
}
}

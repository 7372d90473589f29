/*
 * Displays a construction site's builder progress as a collected/needed label, a builder-type icon
 * and either a normal or a ready look. Setup applies all of these at once. The two transition
 * coroutines animate changes: one squashes the site to zero, swaps it to the ready look and pops
 * it back, and the other pulses the label while its text changes to the new count. Both return
 * coroutines that a caller can yield on.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using System.Collections.Generic;
using fenlevio.application;
using fenlevio.foundation;
using TMPro;

namespace fenlevio.city {
public class ConstructionSite : MonoBehaviour
{
	public BuilderDescriptionsConfig builderDescriptions;
	public SpriteRenderer builderIcon;
	public SpriteRenderer checkMark;
	public SpriteRenderer constructionSiteRenderer;
	public TextMeshPro progressLabel;
	public Sprite normalSprite;
	public Sprite readySprite;

	public void Setup(int buildersNeeded, int buildersCollected, BuildingType builderType)
	{
		progressLabel.text = buildersCollected + "/" + buildersNeeded;
		builderIcon.sprite = builderDescriptions.GetDescriptionForType(builderType).mapIcon;

		// For example, 3 of 3 gives Ready and 2 of 3 gives Normal; collecting more than needed
		// also counts as Ready.
		var state = buildersCollected < buildersNeeded ? State.Normal : State.Ready;
		SetupState(state);
	}

	public Coroutine TransitionNormalToReadyRoutine(int buildersCollected, BuildingType builderType)
	{
		return StartCoroutine(TransitionNormalToReady(buildersCollected, builderType));
	}

	IEnumerator TransitionNormalToReady(int buildersCollected, BuildingType builderType)
	{
		// Collected is shown on both sides, because reaching ready means the count equals what was
		// needed.
		progressLabel.text = buildersCollected + "/" + buildersCollected;
		builderIcon.sprite = builderDescriptions.GetDescriptionForType(builderType).mapIcon;

		// The state swap at 0.15 s lands exactly when the scale-down reaches zero, so the sprite
		// changes while the site is invisible.
		yield return TweenFactory.CityMapSequence()
			.Insert(0f, transform.DOScale(0f, 0.15f))
			.InsertCallback(0.15f, () => SetupState(State.Ready))
			.Insert(0.15f, transform.DOScale(1f, 0.25f).SetEase(Ease.OutBack))
			.WaitForCompletion();
	}

	public Coroutine TransitionPlusOneBuilderRoutine(int buildersCollected, int buildersNeeded, BuildingType builderType)
	{
		return StartCoroutine(TransitionPlusOneBuilder(buildersCollected, buildersNeeded, builderType));
	}

	IEnumerator TransitionPlusOneBuilder(int buildersCollected, int buildersNeeded, BuildingType builderType)
	{
		Vector3 defaultScale = progressLabel.transform.localScale;
		// The label starts growing to 1.5x at 0.02 s, its text changes at 0.04 s while it is still
		// growing, and the shrink back begins at 0.07 s, overlapping the growth.
		yield return TweenFactory.CityMapSequence()
			.Insert(0.02f, progressLabel.transform.DOScale(defaultScale * 1.5f, 0.15f).SetEase(Ease.InOutSine))
			.InsertCallback(0.02f + 0.02f, () => progressLabel.text = buildersCollected + "/" + buildersNeeded)
			.Insert(0.04f + 0.03f, progressLabel.transform.DOScale(defaultScale, 0.15f).SetEase(Ease.InOutSine))
			.WaitForCompletion();
	}

	/// <summary>
	/// Unknown state values leave the visuals unchanged and only log an error.
	/// </summary>
	public void SetupState(State state)
	{
		switch(state) {
		case State.Normal:
			constructionSiteRenderer.sprite = normalSprite;
			checkMark.gameObject.SetActive(false);
			break;
		case State.Ready:
			constructionSiteRenderer.sprite = readySprite;
			checkMark.gameObject.SetActive(true);
			break;
		default:
			SBDebug.LogError("Unexpected construction site state: " + state);
			break;
		}
	}

	public enum State {
		Normal,
		Ready
	}
}
}

/*
 * Keeps a resource list in sync with the city's resources through a coroutine that refreshes it
 * every frame, started by SetupWithCityProgress. Freezing stops that loop, and unfreezing restarts
 * it unless a count-up is running. A count-up pauses the loop and drives the labels from a
 * separate routine over the tween sequence's duration. When the sequence completes, the per-frame
 * refresh resumes. It also maps every resource type to its element's screen position so that
 * flying icons have a target.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using fenlevio.city;

namespace fenlevio.application
{
	public class ResourceBarPanel : MonoBehaviour
	{
		public ResourceListPanel resourceList;
		public Camera resourceBarCamera;

		ICityProgressReadonly _cityProgress;
		ResourceDescriptionConfig _resourceDescriptions;

		/// <summary>
		/// Handle of the per-frame refresh loop, null until the first StartUpdateCoroutine.
		/// </summary>
		Coroutine updateCoroutine;

		/// <summary>
		/// True while a count-up runs, so that UnfreezeDisplayLabels does not restart the refresh
		/// loop and overwrite the animated amounts.
		/// </summary>
		bool _countingUp;

		public void SetupWithCityProgress(ICityProgressReadonly cityProgress,
			ResourceDescriptionConfig resourceDescriptions)
		{
			_cityProgress = cityProgress;
			_resourceDescriptions = resourceDescriptions;
			StartUpdateCoroutine();
		}

		void StopUpdateCoroutine()
		{
			if(updateCoroutine != null) {
				StopCoroutine(updateCoroutine);
			}
		}

		void StartUpdateCoroutine()
		{
			// Stopping first keeps at most one refresh loop from this method running.
			StopUpdateCoroutine();
			updateCoroutine = StartCoroutine(UpdateResourcesRoutine());
		}

		IEnumerator UpdateResourcesRoutine()
		{
			// Never ends by itself; only StopCoroutine ends it.
			while(true) {
				resourceList.UpdateWithResources(_cityProgress.GetResources(), _resourceDescriptions);
				yield return null;
			}
		}

		public void FreezeDisplayLabels()
		{
			StopUpdateCoroutine();
		}

		public void UnfreezeDisplayLabels()
		{
			// During a count-up the restart is left to CountUpResourcesRoutine, which does it once
			// the sequence completes.
			if(!_countingUp) {
				StartUpdateCoroutine();
			}
		}

		public Coroutine CountUpResources(ResourceCollection collection, Vector2 origin, Sequence animationSequence)
		{
			return StartCoroutine(CountUpResourcesRoutine(collection, origin, animationSequence));
		}

		IEnumerator CountUpResourcesRoutine(ResourceCollection collection, Vector2 origin, Sequence animationSequence)
		{
			StopUpdateCoroutine();

			// An overlapping call only logs a warning and carries on.
			if(_countingUp) {
				SBDebug.LogWarning("Already counting up resources");
			}
			_countingUp = true;
			// The label routine runs alongside for the sequence's duration, while this routine
			// waits on the sequence itself.
			StartCoroutine(CountUpResourceLabel(collection, animationSequence.Duration()));
			yield return animationSequence.WaitForCompletion();
			
			_countingUp = false;
			StartUpdateCoroutine();
		}

		IEnumerator CountUpResourceLabel(ResourceCollection collection, float duration)
		{
			var delta = 0f;

			// Uses unscaled time so the count advances while the game is paused; with a duration
			// of 0 the loop body never runs.
			while(delta < duration) {
				delta += Time.unscaledDeltaTime;
				var t = Mathf.Clamp01(delta / duration);

				// Reads the live amounts each frame, so the display converges on them even if they
				// change mid-animation.
				var actualResources = _cityProgress.GetResources();
				var displayedResources = new ResourceCollection();

				var allResourceTypes = Resource.GetAllTypes();
				foreach(var type in allResourceTypes) {
					// Only types the city currently holds are shown; types that appear only in the
					// collection are skipped.
					if(actualResources.HasResourceOfType(type)) {
						var amount = actualResources.GetAmountOfType(type);
						var collectedAmount = collection.GetAmountOfType(type);
						// The collected share still to arrive shrinks to 0 over time: with 50
						// collected and t = 0.3, Lerp gives 35, so the display shows actual minus
						// 35, and at t = 1 it shows actual.
						var delayed = Mathf.RoundToInt(Mathf.Lerp(collectedAmount, 0f, t));
						amount = amount - delayed;
						displayedResources.AddResource(new Resource(type, amount));
					}
				}
				resourceList.UpdateWithResources(displayedResources, _resourceDescriptions);

				yield return null;
			}
		}

		/// <summary>
		/// Returns an entry for every resource type, whether or not it is held, converted from the
		/// element's world position to a screen point through the resource bar camera.
		/// </summary>
		public Dictionary<Resource.Type, Vector2> GetResourceTypeToScreenPosition()
		{
			var allResourceTypes = Resource.GetAllTypes();
			var screenPositions = new Dictionary<Resource.Type, Vector2>();
			foreach(var type in allResourceTypes) {
				var worldPos = resourceList.TransformForElementOfResourceType(type).position;
				worldPos = resourceBarCamera.WorldToScreenPoint(worldPos);
				screenPositions.Add(type, worldPos);
			}
			return screenPositions;
		}

		public void ForceRefreshDisplayLabels()
		{
			// A one-off refresh that leaves the refresh loop as it is.
			resourceList.UpdateWithResources(_cityProgress.GetResources(), _resourceDescriptions);
		}
	}
}

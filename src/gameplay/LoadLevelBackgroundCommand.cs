/*
 * Loads the background scene for a level and binds its camera to the background engine. Survival
 * and treasure-hunt timed events try their own loader first and stop there if it yields a scene
 * root. Otherwise the requested id is checked against the current city's listing and may redirect
 * to another city through a "city/background" form. A fixed default city and background replace
 * any target that is not listed or not available. The chosen scene is then taken from the asset
 * cache, or loaded from content after the cache is cleared.
 */
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
	/// <summary>
	/// This command loads a background prefab into the scene
	/// </summary>
	public class LoadLevelBackgroundCommand : BaseAsyncCommand
	{
		[Inject]
		protected ILevelBackgroundEngine _levelBackgroundEngine;

		[Inject]
		protected ContentService _contentService;
		
		[Inject]
		protected IAssetCacheEngine _assetCacheEngine;
		
		[Inject]
		protected FeatureFlags _featureFlags;

		private string _cityIdBeforeLoadForOverride;
		
		public UnityEngine.Coroutine ExecuteAsync(GameplayStartParameters gameplayStartParameters)
		{
			return StartCoroutine(Run(gameplayStartParameters));
		}

		private IEnumerator Run(GameplayStartParameters gameplayStartParameters)
		{
			if (gameplayStartParameters.IsPartOfTimedEventType(TimedEventConstants.Type.Survival) ||
			    gameplayStartParameters.IsPartOfTimedEventType(TimedEventConstants.Type.TreasureHunt)) {
				LoadTimedEventLevelBackgroundCommand loadLevelBackgroundCommand = _commandFactory.Get<LoadTimedEventLevelBackgroundCommand>();

				yield return loadLevelBackgroundCommand.ExecuteAsync(gameplayStartParameters.timedEvent);

				BackgroundSceneRoot timedEventSceneRoot = loadLevelBackgroundCommand.backgroundSceneRoot;
				// If the timed-event loader gives no root, control falls through to the regular
				// city background path.
				if (timedEventSceneRoot != null) {
					_assetCacheEngine.Clear();
					_levelBackgroundEngine.BindCamera(timedEventSceneRoot.sceneCamera, timedEventSceneRoot.parallaxCoefficient);
					yield break;
				}
			}

			string backgroundId = gameplayStartParameters.backgroundId;

			ICityContentListing currentCityContent = _contentService.GetCurrentCityContent();
			List<string> currentCityBackgroundIds = currentCityContent.GetGameplayBackgrounds();

			string cityId = currentCityContent.GetWorldCityConfig().cityId;
			// Throws if the current city lists no backgrounds at all.
			string backgroundIdToLoad = GetBackgroundIdToLoad(backgroundId, currentCityBackgroundIds);

			// An id of the form "cityId/backgroundId" points into another city: the city part
			// replaces the current city id, and the background must appear in that city's own
			// listing.
			if (backgroundIdToLoad.Contains("/")) {
				// references another city background -> change city for loading bg
				string[] splitResult = backgroundIdToLoad.Split(new char[] { '/' });
				cityId = splitResult[0];
				backgroundIdToLoad = splitResult[1];

				ICityContentListing addressedCityContent = _contentService.GetWorldCities().GetCityContentForId(cityId);
				List<string> addressedCityBackgroundIds = addressedCityContent.GetGameplayBackgrounds();
				if (!addressedCityBackgroundIds.Contains(backgroundIdToLoad)) {
					SBDebug.LogWarning("Falling back to SF default background, since addressed city background is not in listing: " + backgroundId);
					// safe-guard
					cityId = "01_SF";
					backgroundIdToLoad = "00_BeforeFirst";
				}
			}

			// This check runs after any redirection, so it covers both the current city and a
			// redirected one.
			if (!_contentService.HasCityAvailable(cityId)) {
				SBDebug.LogWarning("Falling back to SF default background, since addressed city is not available: " + cityId);
				// safe-guard
				cityId = "01_SF";
				backgroundIdToLoad = "00_BeforeFirst";
			}
			
			BackgroundSceneRoot sceneRoot = null;
			// A cached root is reactivated and reused without loading.
			BackgroundSceneRoot cachedSceneRoot = _assetCacheEngine.TryGet(cityId, backgroundIdToLoad);
			if (cachedSceneRoot != null)
			{
				cachedSceneRoot.gameObject.SetActive(true);
				sceneRoot = cachedSceneRoot;
			}
			else
			{
				// We clear the cache when loading from disk, since the asset that should come next will most probably be outside the cache (we assume a LRU instead of MRU behaviour).
				_assetCacheEngine.Clear();

				IAssetLoadOperation<BackgroundSceneRoot> loadBackgroundSceneRootOperation = _contentService.GetGeneralContentLoader().LoadCitySceneOperation<BackgroundSceneRoot>(cityId, backgroundIdToLoad);
				// Yields until the scene load completes; the result is then cached under its city
				// and background pair.
				yield return loadBackgroundSceneRootOperation.Await();
				sceneRoot = loadBackgroundSceneRootOperation.GetResult();
				_assetCacheEngine.Cache(cityId, backgroundIdToLoad, sceneRoot);
			}

			// Both paths end here, with the root that was either reused or loaded.
			_levelBackgroundEngine.BindCamera(sceneRoot.sceneCamera, sceneRoot.parallaxCoefficient);
		}

		/// <summary>
		/// Returns the requested id when it is non-empty and listed, and otherwise the first listed
		/// id with a warning; for example, a request for "B" against ["A","C"] returns "A". An
		/// empty list throws.
		/// </summary>
		private string GetBackgroundIdToLoad(string backgroundId, List<string> backgroundIds)
		{
			string backgroundIdToLoad = null;
			
			// Choose the passed backgroundId if available
			if (!string.IsNullOrEmpty(backgroundId) && backgroundIds.Contains(backgroundId)) {
				backgroundIdToLoad = backgroundId;
			}
			else if (backgroundIds.Count > 0)
			{
				// Else fallback to the first background available
				SBDebug.LogWarning("Failed to load level background!", "Fallback to background: " + backgroundIds[0]);
				backgroundIdToLoad = backgroundIds[0];
			}
			else
			{
				throw new UnityException("Failed to load level background! No backgrounds found.");
			}
			
			return backgroundIdToLoad;
		}

		/// <summary>
		/// Calls to this method compile only when SPIRIT_BUBBLES_CI is defined. It swaps in a debug
		/// background override, clears the cache, and selects the override's city if it differs,
		/// remembering the previous city.
		/// </summary>
		[Conditional("SPIRIT_BUBBLES_CI")]
		private void CI_OverrideBackgroundId (ref string backgroundId)
		{
			string cityId = null;
			string overrideId = null;
			DebugBackgroundOverrides.GetBackgroundId(_contentService, out cityId, out overrideId);
			if (!string.IsNullOrEmpty(overrideId))
			{
				backgroundId = overrideId;
				_assetCacheEngine.Clear();
				string cityBeforeLoad = _contentService.GetCurrentCityContent().GetWorldCityConfig().cityId;
				if (cityBeforeLoad != cityId)
				{			
					_cityIdBeforeLoadForOverride = cityBeforeLoad;
					_contentService.SelectCity(cityId);
				}
			}
		}

		/// <summary>
		/// Restores the remembered city and clears the record, so the restore happens only once.
		/// </summary>
		[Conditional("SPIRIT_BUBBLES_CI")]
		private void CI_SwitchBackCityAfterOverride()
		{
			if (!string.IsNullOrEmpty(_cityIdBeforeLoadForOverride))
			{
				_contentService.SelectCity(_cityIdBeforeLoadForOverride);
				_cityIdBeforeLoadForOverride = string.Empty;
			}
		}
	}
}

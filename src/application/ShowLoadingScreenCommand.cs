/*
 * Coroutine command that shows the loading screen, or only re-shows it if one is already displayed
 * or loaded. Otherwise it locks input and picks the current city's newspaper or picture
 * loading-screen list from a one-shot model flag. It then loads the animator scene additively and
 * loads the chosen art scene. It applies hint text and background art, destroys the helper roots,
 * plays the show animation and passes the animator to LoadingRoot.Show. With no screens available
 * it shows a null animator. It always waits one frame before unlocking input.
 */
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using JetBrains.Annotations;
using fenlevio.city;
using fenlevio.foundation;
using Object = UnityEngine.Object;

namespace fenlevio.application
{
	public class ShowLoadingScreenCommand : BaseAsyncCommand
	{
		[Inject] protected ContentService _contentService;
		[Inject] protected IBlockInputEngine _blockInputEngine;
		[Inject] protected UserDataModel _userDataModel;
		[Inject] protected LoadingScreenModel _loadingScreenModel;
		[Inject] protected ITrackingService _trackingService;
		[Inject] protected ConfigService _configService;
		[Inject] protected IDateTimeService _dateTimeService;
		[Inject] protected FeatureFlags _featureFlags;
		
		private const string NEWSPAPER_SCENE_NAME = "NewsPaperLoadingScreenAnimator";
		
		
		public static List<string> HINT_TEXT_KEYS = new List<string>()
		{
			LocaKeys.HINT_tip_general_1, LocaKeys.HINT_tip_general_2,
			LocaKeys.HINT_tip_general_3, LocaKeys.HINT_tip_general_4,
			LocaKeys.HINT_tip_general_5, LocaKeys.HINT_tip_general_6,
		};


		public UnityEngine.Coroutine ExecuteAsync(string loadingAreaName = null)
		{
			// Returns the coroutine so callers can yield until input is unlocked again.
			return _coroutineRunner.StartRoutine(Run(loadingAreaName));
		}

		private IEnumerator Run(string loadingAreaName)
		{
			// If loading screen is already loaded just show it
			if(LoadingRoot.IsBeingDisplayedOrLoaded())
			{
				// Returns before locking input, so no token is left held on this path.
				LoadingRoot.Show(null);
				yield break;		
			}

			// The token is held across every yield below and released only at the end.
			BlockInputToken blockToken = _blockInputEngine.LockInput("ShowLoadingScreenCommand");

			List<string> loadingScreens = new List<string>();
			string loadingScreenSceneName = string.Empty;

			string currentCityId = _commandFactory.Get<GetCurrentCityIdCommand>().Execute();
			// If the city is not available, loadingScreens stays empty and the flow goes straight
			// to Show with a null animator.
			var hasCurrentCityContent = _contentService.HasCityAvailable(currentCityId);
			if(hasCurrentCityContent)
			{

				var currentCityContent = _contentService.GetCurrentCityContent();
				if (currentCityContent == null)
				{

					// Selecting the city makes the GetCurrentCityContent calls below return
					// content.
					_contentService.SelectCity(currentCityId);
				}

				var useNewsPaper = _loadingScreenModel.nextLoadingSceneUseNewsPaper;
				// The flag is one-shot: it is reset before use so it affects only this show.
				_loadingScreenModel.nextLoadingSceneUseNewsPaper = false;

				if(useNewsPaper)
				{
					loadingScreens = _contentService.GetCurrentCityContent().GetNewsPaperLoadingScreens();
					loadingScreenSceneName = NEWSPAPER_SCENE_NAME;
				}
				else{
					loadingScreens = _contentService.GetCurrentCityContent().GetLoadingScreens();
					loadingScreenSceneName = "PictureLoadingScreenAnimator";
				}
			}

			BaseCityLoadingScreenAnimator loadingScreenAnimator = null;
			// A null list and an empty list both end here, and no animator scene is loaded.
			if (loadingScreens == null || loadingScreens.Count == 0)
			{
				if(hasCurrentCityContent)
				{
					// If due to some error no screens are available only log it
					WorldCityConfig currentCityConfig = _contentService.GetCurrentCityContent().GetWorldCityConfig();
					SBDebug.LogError("No loading screens for city", "City: " + currentCityConfig.cityId);
				}
			}
			else
			{

				// Load loading screen animator scene
				var loadAnimatorSceneCommand = _commandFactory.Get<LoadSceneAdditiveCommand<LoadingScreenAnimatorRoot>>();
				yield return loadAnimatorSceneCommand.ExecuteAsync(loadingScreenSceneName);

				loadingScreenAnimator = loadAnimatorSceneCommand.LoadedSceneRoot.animator;

				// Add loading screen to animator
				string artSceneName = _loadingScreenModel.nextLoadingArtSceneName;
				// Also one-shot; a requested art scene applies to a single show only.
				_loadingScreenModel.nextLoadingArtSceneName = null;

				// A requested name is used only if it is in the list; otherwise the scene comes
				// from Any() on the list.
				if(string.IsNullOrEmpty(artSceneName))
				{
					artSceneName = loadingScreens.Any();
				}
				else if(!loadingScreens.Contains(artSceneName))
				{
					artSceneName = loadingScreens.Any();
					SBDebug.LogWarning("loading scene name is not contained in the list: " + artSceneName);
				}
				string cityId = currentCityId;
				string sceneName = artSceneName;
				// A "city/scene" entry loads the scene from that city when available, else a fixed
				// fallback city and scene; only the first two parts of the split are read.
				if(artSceneName.Contains("/"))
				{
					var split = artSceneName.Split('/');
					var loadingCityId = split[0];
					var loadingSceneName = split[1];
					if (_contentService.HasCityAvailable(loadingCityId))
					{
						cityId = loadingCityId;
						sceneName = loadingSceneName;
					}
					else
					{
						cityId = "01_SF";
						sceneName = "Loading_01";
					}
				}

				GeneralContentLoader generalContentLoader = _contentService.GetGeneralContentLoader();
				IAssetLoadOperation<LoadingScreenArtRoot> loadingSceneLoadOperation = generalContentLoader.LoadCitySceneOperation<LoadingScreenArtRoot>(cityId, sceneName);
				yield return loadingSceneLoadOperation.Await();

				// Add Loading Screen hint text
				var textContent = AreHintsUnlocked() ? GetHintText() : string.Empty;
				var hintPermSwitch = new HintTextPerformanceSwitch(_trackingService, _configService, _dateTimeService, _featureFlags);
				loadingScreenAnimator.SetTextContent(textContent, hintPermSwitch);

				LoadingScreenArtRoot loadingScreenArtRoot = loadingSceneLoadOperation.GetResult();
				if (loadingScreenArtRoot != null)
				{
					loadingScreenAnimator.SetBackgroundArt(loadingScreenArtRoot.backgroundImage);
					// The art root is destroyed once its background image has been handed to the
					// animator.
					Object.Destroy(loadingScreenArtRoot);
				}
				else
				{
					SBDebug.LogError("Could not load loading screen art " + artSceneName);
				}

				// The animator is detached before its scene root is destroyed so it survives that
				// destroy.
				loadingScreenAnimator.Unparent();
				
				// Unload animator root
				Object.Destroy(loadAnimatorSceneCommand.LoadedSceneRoot);

				yield return loadingScreenAnimator.PlayShowAnimation();

	
			}

			LoadingRoot.Show(loadingScreenAnimator);

			// Wait a frame to allow (feature/policy) tracking commands to be executed
			yield return null;

			_blockInputEngine.UnlockInput(blockToken);
		}

		private bool AreHintsUnlocked()
		{
			if (_userDataModel.GetProgress() != null)
			{
				TierPath path = _userDataModel.GetProgress().GetMaxTierPath();

				// City 1 level 11 gives true, city 1 level 10 gives false, and missing progress
				// gives false.
				if (path.City > 1 || path.Level > 10)
				{
					return true;
				}
			}

			return false;
		}
		
		private static string GetHintText()
		{
			// Takes a key from HINT_TEXT_KEYS via Any() and localizes it with L.Format.
			return L.Format(HINT_TEXT_KEYS.Any());
		}

		[Conditional("SPIRIT_BUBBLES_CI")]
		private void CI_OverrideLoadingScreenNewsPaper(ref string overrideNewsPaper)
		{
			if (DebugOptions.Instance.useNewsPaper)
			{
				overrideNewsPaper = NEWSPAPER_SCENE_NAME;
			}
		}

		[Conditional("SPIRIT_BUBBLES_CI")]
		private void CI_OverrideLoadingScreenArtSceneName(ref string artSceneName)
		{
			DebugLoadingScreensOverrides.GetCityLoadingScreenOverride(_contentService.GetCurrentCityContent(), ref artSceneName);
		}
	}
}

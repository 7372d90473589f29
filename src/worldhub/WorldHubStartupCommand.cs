using System.Collections;
using UnityEngine;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.worldhub
{
	public class WorldHubStartupCommand : BaseAsyncCommand
	{
		[Inject]
		protected ApplicationSignals _applicationSignals;
		[Inject]
		protected IWorldHubEngine _worldHubEngine;
		[Inject]
		protected UserDataModel _userDataModel;
		[Inject]
		protected ICDNService _cdnService;

		public WorldHubStartupCommand() : base() { }

		public Coroutine ExecuteAsync(WorldHubStartParameter worldHubStartParameter, TrackPerformanceCommand trackPerformanceCommand)
		{
			return StartCoroutine(Run(worldHubStartParameter, trackPerformanceCommand));
		}

		private IEnumerator Run(WorldHubStartParameter worldHubStartParameter, TrackPerformanceCommand trackPerformanceCommand)
		{
			// Wait a single frame for the context to finish loading and let the startup process resume.
			yield return null;

			// Read before the first await so the stored current city is the one scrolled to later.
			int currentCity = _userDataModel.GetProgress().GetWorldProgress().GetCurrentCity();

			// Clears cached file availability so the content checks in the miniature commands
			// below see the current state.
			_cdnService.ResetFileAvailabilityCache();

			// Populate city miniature sprites.
			_commandFactory.Get<LoadCityMiniaturesCommand>().Execute();
			yield return _commandFactory.Get<PopulateGenSrcCityMiniaturesCommand>().ExecuteAsync();
			// Runs after the load attempt above, which may already have cleared the load flag or
			// queued a download.
			_commandFactory.Get<MarkGenSrcForDownloadIfProgressHighEnoughCommand>().Execute();

			// end performance tracking before finish loading call which will change the context
			trackPerformanceCommand.Stop();

			// Dispatched only after performance tracking stops, since this call changes the
			// context.
			_applicationSignals.contextFinishedLoading.Dispatch("WorldHub");

			// Due to limitations in Unity (you cannot nest two RectTransform.ForceUpdateRectTransforms() calls)
			// we need to wait for the next frame to actually start progressing with the rest of the startup process.
			// This prevents Unity from throwing exceptions in the debug build.
			yield return null;

			// This must happen last before the loading screen hides, otherwise the position of all miniatures may be wrong.
			_worldHubEngine.ScrollToMiniatureNoAnimation(currentCity);
			// Scroll, navigation and badges are set up before the loading screen hides, so the
			// first visible frame is already in place.
			_worldHubEngine.SetCurrentCityInNavigation(currentCity);
			_worldHubEngine.ConfigureBadgesPanel();

			// Ensure we start at the correct pre-scroll position when in split-city mode
			_commandFactory.Get<PrepareMiniatureForRevealCommand>().Execute(worldHubStartParameter);

			// Start parameters are handled only after the loading screen is hidden, so cutscenes
			// play on a visible map.
			yield return _commandFactory.Get<HideLoadingScreenCommand>().ExecuteAsync("WorldHub");

			// Citycutscenes should be played after the loadingscreen has appeared/fail safe for incorrectly started scenes
			yield return _commandFactory.Get<HandleWorldHubStartParametersCommand>().ExecuteAsync(worldHubStartParameter);
		}
	}
}

/*
 * Highlights one city miniature on the world hub, waits for the highlight to finish, plays a click
 * sound, then selects and loads that city. The city id is looked up by index. The command stops
 * early with a warning when content for that city is not available, or with an error when the
 * miniature has no rect. Otherwise it builds a round-rect highlight around the rect as seen by the
 * hub's UI camera.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.worldhub
{
	public class HighlightCityMiniatureCommand : BaseAsyncCommand
	{
		[Inject]
		protected IWorldHubEngine _worldHubEngine;
		[Inject]
		protected ContentService _contentService;

		public HighlightCityMiniatureCommand() { }

		public Coroutine ExecuteAsync(int cityIndex)
		{
			return StartCoroutine(Run(cityIndex));
		}

		private IEnumerator Run(int cityIndex)
		{
			string cityId = _contentService.GetWorldCities().GetCityContentForIndex(cityIndex).GetWorldCityConfig().cityId;
			if (!_contentService.HasCityAvailable(cityId))
			{
				SBDebug.LogWarning("HighlightCityMiniatureCommand without content available. Breaking.", cityId);
				yield break;
			}

			WorldHubRoot worldHubRoot = SceneRoot.GetInstance<WorldHubRoot>();

			RectTransform miniatureRectTransform = _worldHubEngine.RectTransformOfMiniature(cityIndex);
			if (miniatureRectTransform == null)
			{
				SBDebug.LogError("Could not find rect for city: " + cityIndex, null);
				yield break;
			}

			var highlightAreaProvider = new ScreenRectCameraHighlightAreaProvider(miniatureRectTransform, worldHubRoot.uiCamera);

			const float brightIntensity = 0.8f;
			HighlightAreaRoot.Data highlightData = new HighlightAreaRoot.Data().SetupHighlightArea(highlightAreaProvider, brightIntensity, HighlightShape.RoundRect).SetupHandInCenter(0f);

			// The sound and the city load wait here until the highlight step completes.
			yield return _commandFactory.Get<HighlightScreenRectCommand>().ExecuteAsync(highlightData);

			// Play click sound manually since the user clicked the highlight rect instead of the button itself.
			_commandFactory.Get<PlaySoundCommand>().Execute(Sounds.UI.BIG_BUTTON_CLICK, true);

			yield return _commandFactory.Get<SelectAndLoadCityCommand>().ExecuteAsync(cityIndex);
		}
	}
}

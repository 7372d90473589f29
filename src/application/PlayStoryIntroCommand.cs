/*
 * Plays the story intro once, when the feature flag is on and the intro has not been seen. It
 * loads the intro scene additively, hides the loading screen and waits for the intro to run. It
 * then marks the intro as seen and saves, sets the newspaper art for the next loading screen,
 * shows the loading screen and destroys the intro root. ExecuteAsync returns the coroutine so
 * callers can yield on it.
 */
using System.Collections;
using UnityEngine;
using fenlevio.city;
using fenlevio.foundation;

namespace fenlevio.application
{
	public class PlayStoryIntroCommand : BaseAsyncCommand
	{
		[Inject]
		protected FeatureFlags _featureFlags;

		[Inject]
		protected LoadingScreenModel _loadingScreenModel;

		public Coroutine ExecuteAsync()
		{
			return StartCoroutine(Run());
		}

		private IEnumerator Run()
		{
			if (IsIntroAnimationRequired())
			{
				var loadSceneCommand = _commandFactory.Get<LoadSceneAdditiveCommand<StoryIntroRoot>>();
				yield return loadSceneCommand.ExecuteAsync();
				// Not yielded, so hiding the loading screen overlaps with the start of the intro.
				_commandFactory.Get<HideLoadingScreenCommand>().ExecuteAsync();  
				yield return loadSceneCommand.LoadedSceneRoot.RunStoryIntro();

				_loadingScreenModel.nextLoadingSceneUseNewsPaper = true;
				_loadingScreenModel.nextLoadingArtSceneName = "NewsPaper_Intro"; 
				LocalHistory.Instance.hasSeenIntroComic = true;
				LocalHistory.Save(); 
				yield return _commandFactory.Get<ShowLoadingScreenCommand>().ExecuteAsync();
				
				// Destroyed only after the loading screen is shown, so the intro stays on screen
				// until the loading screen covers it.
				Object.Destroy(loadSceneCommand.LoadedSceneRoot);
			}
		}

		private bool IsIntroAnimationRequired()
		{
			return _featureFlags.introAnimation && !LocalHistory.Instance.hasSeenIntroComic;
		}
	}
}

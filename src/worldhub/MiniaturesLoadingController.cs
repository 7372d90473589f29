/*
 * Runs one endless coroutine that loads city miniature scenes queued in the shared loading model;
 * it starts on construction and stops on deconstruction. Each pass waits for a valid context and
 * picks the first queued id whose miniature is available. It loads that scene, hands its container
 * to the world hub engine, unloads the scene named "CityMiniature" if present, and removes the id
 * from the queue. Ids whose miniature is not yet available stay queued and are checked again every
 * frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.worldhub
{
	public class MiniaturesLoadingController : BaseController
	{
		[Inject]
		protected ICoroutineRunner _coroutineRunner;
		[Inject]
		protected MiniaturesLoadingModel _miniaturesLoadingModel;
		[Inject]
		protected ContentService _contentService;
		[Inject]
		protected IWorldHubEngine _worldHubEngine;
		[Inject]
		protected ContextModel _contextModel;

		private Coroutine _workRoutine;

		protected override void OnPostConstruct()
		{
			StartWorkRoutine();
		}

		protected override void OnDeconstruct()
		{
			_coroutineRunner.StopRoutine(_workRoutine);
		}

		private void StartWorkRoutine()
		{
			// This guard keeps a second call from starting a second loop.
			if (_workRoutine != null)
			{
				return;
			}

			_workRoutine = _coroutineRunner.StartRoutine(WorkRoutine());
		}

		private IEnumerator WorkRoutine()
		{
			List<string> miniaturesToLoad = _miniaturesLoadingModel.miniaturesToLoad;

			while (true)
			{
				// wait until context becomes valid
				// miniatures that are queue while context was invalid will be loaded later
				while (!_contextModel.IsCurrentContextValid())
				{
					yield return null;
				}

				// Find returns null when no queued id is available, so the loop yields one frame
				// and then checks again.
				string cityId = miniaturesToLoad.Find((string it) => _contentService.HasCityMiniatureAvailable(it));
				if (!string.IsNullOrEmpty(cityId))
				{
					yield return LoadMiniatureRoutine(cityId);
				}
				else
				{
					yield return null;
				}
			}
		}

		private IEnumerator LoadMiniatureRoutine(string cityId)
		{
			IGeneralContentLoader contentLoader = _contentService.GetGeneralContentLoader();

			IAssetLoadOperation<CityMiniatureRoot> loadMiniatureOperation = contentLoader.LoadMiniatureSceneOperation(cityId);
			yield return loadMiniatureOperation.Await();

			CityMiniatureRoot sceneRoot = loadMiniatureOperation.GetResult();
			CityMiniatureContainer miniatureContainer = sceneRoot.miniatureContainer;

			_worldHubEngine.HandleMiniatureLoaded(cityId, miniatureContainer);

			Scene minatureScene = SceneManager.GetSceneByName("CityMiniature");
			if (minatureScene.IsValid())
			{
				yield return SceneManager.UnloadSceneAsync(minatureScene);
			}

			_miniaturesLoadingModel.miniaturesToLoad.Remove(cityId);
		}
	}
}

/*
 * Runs only when the model's flag is set, and clears that flag first. If GenSrc miniatures are
 * available, it loads two sprite dictionaries and passes them to the world hub engine; if not, it
 * marks that content for download.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.worldhub
{
	public class PopulateGenSrcCityMiniaturesCommand : AsyncCommand
	{
		[Inject]
		protected MiniaturesLoadingModel _miniaturesLoadingModel;
		[Inject]
		protected ContentService _contentService;
		[Inject]
		protected IWorldHubEngine _worldHubEngine;

		public PopulateGenSrcCityMiniaturesCommand() { }
		protected override IEnumerator Run()
		{
			if (_miniaturesLoadingModel.shouldLoadGenSrcMiniatures)
			{
				// The flag is cleared before either branch runs, so a later run does nothing until
				// something sets the flag again.
				_miniaturesLoadingModel.shouldLoadGenSrcMiniatures = false;

				if (_contentService.HasGenSrcMiniaturesAvailable())
				{
					yield return LoadGenSrcMiniaturesRoutine();
				}
				else
				{
					_contentService.MarkGenSrcMiniaturesForDownload();
				}
			}
		}

		private IEnumerator LoadGenSrcMiniaturesRoutine()
		{
			// Load both dictionaries.
			IGenSrcContentLoader genSrcContentLoader = _contentService.GetGenSrcContentLoader();
			// The two loads run one after the other, and each is awaited before the next one
			// starts.
			IAssetLoadOperation<Dictionary<string, Sprite>> loadMiniBuildingsOperation = genSrcContentLoader.LoadMiniBuildings();
			yield return loadMiniBuildingsOperation.Await();
			Dictionary<string, Sprite> miniBuildings = loadMiniBuildingsOperation.GetResult();

			IAssetLoadOperation<Dictionary<string, Sprite>> loadMiniBasesOperation = genSrcContentLoader.LoadMiniBases();
			yield return loadMiniBasesOperation.Await();
			Dictionary<string, Sprite> miniBases = loadMiniBasesOperation.GetResult();

			_worldHubEngine.PopulateGenSrcMiniatures(miniBuildings, miniBases);
		}
	}
}

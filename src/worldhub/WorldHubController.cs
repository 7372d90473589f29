using System.Collections;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.worldhub
{
	/// <summary>
	/// Turns a tap on a city miniature, the home button (which selects the current city) and the
	/// back button into a city switch. Only unlocked cities are taken; a city whose content is not
	/// on the device yet is marked for download and the player stays in the world hub.
	/// </summary>
	public class WorldHubController : BaseCommandController, IBackButtonHandler
	{
		[Inject]
		protected IWorldHubEngine _worldHubEngine;

		[Inject]
		protected ICoroutineRunner _coroutineRunner;

		[Inject]
		protected UserDataModel _userDataModel;

		[Inject]
		protected ContentService _contentService;

		private bool _isLoadingCity;

		protected override void OnPostConstruct()
		{
			_worldHubEngine.MiniatureSelectedSignal.AddListener(HandleMiniatureSelected);
			BackButtonHandler.PushBackButtonHandler(this);
		}

		protected override void OnDeconstruct()
		{
			_worldHubEngine.MiniatureSelectedSignal.RemoveListener(HandleMiniatureSelected);
			BackButtonHandler.PopBackButtonHandler(this);
		}

		public void OnBackButton()
		{
			HandleMiniatureSelected(_userDataModel.GetProgress().GetWorldProgress().GetCurrentCity());
		}

		private void HandleMiniatureSelected(int city)
		{
			// One switch at a time; the scene change ends this context anyway.
			if (_isLoadingCity)
			{
				return;
			}

			IWorldProgressReadonly worldProgress = _userDataModel.GetProgress().GetWorldProgress();
			if (city <= 0 || city > worldProgress.GetCitiesUnlocked())
			{
				return;
			}

			string cityId = _contentService.GetWorldCities().GetCityContentForIndex(city).GetWorldCityConfig().cityId;
			if (!_contentService.HasCityAvailable(cityId))
			{
				SBDebug.AddBreadcrumb("WorldHub: city content missing, marking for download: " + cityId);
				_commandFactory.Get<MarkCityForDownloadCommand>().Execute(cityId);
				return;
			}

			_isLoadingCity = true;
			_coroutineRunner.StartRoutine(SelectAndLoadCityRoutine(city));
		}

		private IEnumerator SelectAndLoadCityRoutine(int city)
		{
			yield return _commandFactory.Get<SelectAndLoadCityCommand>().ExecuteAsync(city);
		}
	}
}

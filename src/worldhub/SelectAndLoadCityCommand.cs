/*
 * Switches the player to another city. It records the city index in user progress and saves, has
 * the content service select that city's content, then signals that the city should load. Input
 * stays locked from the start until the selection completes.
 */
using System.Collections;
using UnityEngine;
using fenlevio.application;
using fenlevio.foundation;
using fenlevio.city;

namespace fenlevio.worldhub
{
    public class SelectAndLoadCityCommand : BaseAsyncCommand
    {
        [Inject]
        public ApplicationSignals _applicationSignals {private get; set;}

        [Inject]
        public UserDataModel _userDataModel { private get; set; }

        [Inject]
        public CommandFactory _commandFactory { private get; set; }

        [Inject]
        public ContentService _contentService { private get; set; }

        [Inject]
        public IBlockInputEngine _blockInputEngine {private get; set;}

        public Coroutine ExecuteAsync(int city)
        {
            return StartCoroutine(Run(city));
        }

        private IEnumerator Run(int city)
        {
            var blockTocken = _blockInputEngine.LockInput("SelectAndLoadCityCommand");

            _userDataModel.ModifyProgress(new SetCurrentCityTransaction(city));
            // Progress is saved before content is selected, so the chosen index is stored even if
            // selection does not finish.
            _commandFactory.Get<SaveUserDataCommand>().Execute();

            var worldCities = _contentService.GetWorldCities();
            var cityConfig = worldCities.GetCityContentForIndex(city).GetWorldCityConfig();
            SBDebug.AddBreadcrumb("SelectAndLoadCity: " + cityConfig.cityId);
            yield return _contentService.SelectCity(cityConfig.cityId);

            _blockInputEngine.UnlockInput(blockTocken);

            _applicationSignals.loadCitySignal.Dispatch(null);
        }
    }
}

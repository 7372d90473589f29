/*
 * Loads the CityMap scene from the current city's content loader, waits for the operation to
 * finish, and passes the resulting background root to the city engine for setup.
 */
using System.Collections;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city {
    public class LoadCityBackgroundCommand : AsyncCommand {

        [Inject]
        protected ContentService _contentService;
        [Inject]
        protected ICityEngine _cityEngine;

        public LoadCityBackgroundCommand() {
        }

        protected override IEnumerator Run() {
            ICityContentLoader contentLoader = _contentService.GetCurrentCityContentLoader();

            var loadOperation = contentLoader.LoadCitySceneOperation<CityBackgroundRoot>("CityMap");
            yield return loadOperation.Await();

            // The result is read only after Await has completed.
            CityBackgroundRoot cityBackground = loadOperation.GetResult();
            _cityEngine.SetupBackground(cityBackground);
        }
    }
}

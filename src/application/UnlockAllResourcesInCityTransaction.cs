/*
 * Calls AddEmptyResourceEntries on a city's progress. The constructor's city index is only
 * reported through CityIndex and is not used in Execute.
 */
namespace fenlevio.application
{
    public class UnlockAllResourcesInCityTransaction: BaseCityProgressTransaction
    {
        private readonly int _cityIndex;

        public UnlockAllResourcesInCityTransaction(int cityIndex)
        {
            _cityIndex = cityIndex;
        }

        public override void Execute(CityProgress progress)
        {
            progress.AddEmptyResourceEntries();
        }

        public override int CityIndex { get { return _cityIndex;} }
    }
}

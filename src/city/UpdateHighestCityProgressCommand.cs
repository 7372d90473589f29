/*
 * Raises the stored highest-seen city progress when the current city is further along. City index
 * is compared first, then visible main-branch levels within the same city: with highest seen city
 * 3 at 10 levels, current city 3 showing 12 records 3 with 12, while city 2 or city 3 showing 9
 * changes nothing.
 */
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
    public class UpdateHighestCityProgressCommand : BaseCommand
    {
        [Inject]
        protected UserDataModel _userDataModel;

        [Inject]
        protected CityModel _cityModel;

        public void Execute()
        {
            var currentCity = _cityModel.GetCityIndex();

            var worldProgress = _userDataModel.GetProgress().GetWorldProgress();
            var highestSeenCity = worldProgress.GetHighestSeenCity();
            var mainBranchLevelCountInHighestSeenCity = worldProgress.GetMainBranchLevelsCountInHighestSeenCity();

            var visibleMainLevelCountInCurrentCity = _commandFactory.Get<GetVisibleMainBranchLevelCountForCurrentCityCommand>().Execute();

            if (currentCity > highestSeenCity || (currentCity == highestSeenCity && visibleMainLevelCountInCurrentCity > mainBranchLevelCountInHighestSeenCity))
            {
                _userDataModel.ModifyProgress(new SetHighestSeenCityTransaction(currentCity, visibleMainLevelCountInCurrentCity));
            }
        }
    }
}

/*
 * Chooses the main-branch level up to which city clouds are visible and passes it to
 * SetCityCloudsVisibleCommand. It starts from the city's configured main-branch level count and
 * narrows it using the last revealed monument. If that monument is in an earlier city, the lowest
 * time-locked monument seen sets the level when it lies in this city. If it is in this city, the
 * level comes from the next blocker after the monument when the monument is built, or from the
 * monument's own level when it is not. A monument in a later city keeps the configured count.
 */
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
    public class ConfigureCloudsVisibilityCommand : BaseCommand
    {
        [Inject]
        protected UserDataModel _userDataModel;

        [Inject]
        protected CityModel _cityModel;

        public void Execute()
        {
            var cityIndex = _cityModel.GetCityIndex();
            var branchMainLevelCount = _commandFactory.Get<GetMainBranchLevelCountForCityCommand>().Execute(cityIndex);

            NodePath nodePath = _commandFactory.Get<GetLastRevealedMonumentCommand>().Execute();
            if(nodePath.city < cityIndex)
            {
                NodePath lowestTimeLockedMonument = _commandFactory.Get<GetLowestTimeLockedMonumentSeenCommand>().Execute();
                if (lowestTimeLockedMonument.city == cityIndex)
                {
                    branchMainLevelCount = lowestTimeLockedMonument.level;
                }
            }
            else if (nodePath.city == cityIndex)
            {
                if (_cityModel.IsBuildingBuilt(nodePath))
                {
                    branchMainLevelCount = _cityModel.GetNextBlocker(nodePath).level;
                }
                else
                {
                    branchMainLevelCount = nodePath.level;
                }
            }

            _commandFactory.Get<SetCityCloudsVisibleCommand>().Execute(branchMainLevelCount);
        }
    }
}

/*
 * Returns the highest monument that may be revealed in the current city. That is the lowest
 * time-locked monument seen, except when all are unlocked or the current city comes before that
 * monument's city. In those cases it is the current city's node at 1 and its main-branch level
 * count.
 */
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
    public class GetHighestRevealableMonumentInCurrentCityCommand : BaseCommand
    {
        [Inject]
        protected UserDataModel _userDataModel;

        [Inject]
        protected CityModel _cityModel;

        public NodePath Execute()
        {
            NodePath lowestTimeLockedMonument = _commandFactory.Get<GetLowestTimeLockedMonumentSeenCommand>().Execute();
            bool allTimeLockedMonumentsUnlocked = _commandFactory.Get<GetAreAllTimeLockedMonumentsUnlockedCommand>().Execute();
            int cityIndex = _cityModel.GetCityIndex();

            // When all are unlocked, the lowest monument is a default NodePath; the short-circuit
            // means its city field is never compared.
            if (allTimeLockedMonumentsUnlocked || cityIndex < lowestTimeLockedMonument.city)
            {
                var branchMainLevelCount = _commandFactory.Get<GetMainBranchLevelCountForCityCommand>().Execute(cityIndex);

                lowestTimeLockedMonument = new NodePath(cityIndex, 1, branchMainLevelCount);
            }

            return lowestTimeLockedMonument;
        }
    }
}

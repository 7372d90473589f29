/*
 * Decides how many main-branch levels are visible in the current city from the first unbuilt
 * blocker and the last built blocker. If the first unbuilt blocker is invalid, the last built
 * one's level is returned. If only the last built one is invalid, the first unbuilt one's level is
 * returned. With both valid, the last built blocker wins when it is at or past the lowest
 * time-locked monument seen, and the first unbuilt one is used otherwise.
 */
using fenlevio.foundation;

namespace fenlevio.city
{
    public class GetVisibleMainBranchLevelCountForCurrentCityCommand : BaseCommand
    {
        [Inject]
        protected CityModel _cityModel;

        public GetVisibleMainBranchLevelCountForCurrentCityCommand()
        {
        }

        public int Execute()
        {
            var firstBlockerAfterProgress = _cityModel.FindFirstUnbuiltBlocker();
            var lastBlockerBelowProgress = _cityModel.FindLastBuiltBlocker();

            if (!firstBlockerAfterProgress.IsValid())
            {
                return lastBlockerBelowProgress.level;
            }

            if (!lastBlockerBelowProgress.IsValid())
            {
                return firstBlockerAfterProgress.level;
            }

            NodePath lowestTimeLockedMonument = _commandFactory.Get<GetLowestTimeLockedMonumentSeenCommand>().Execute();
            // An invalid lowest monument, meaning none is locked, falls through to the first
            // unbuilt blocker's level.
            if (lowestTimeLockedMonument.IsValid() && lastBlockerBelowProgress.IsFurtherOrEqualOnMainBranch(lowestTimeLockedMonument))
            {
                return lastBlockerBelowProgress.level;
            }

            return firstBlockerAfterProgress.level;
        }
    }
}

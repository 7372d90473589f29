/*
 * Progress transaction that stores a city index and its main-branch level count as the highest
 * seen, overwriting both unconditionally; the caller decides whether the values are actually
 * higher.
 */
using fenlevio.application;

namespace fenlevio.application
{
    public class SetHighestSeenCityTransaction : BaseProgressTransaction
    {
        private readonly int _city;
        private readonly int _numberOfLevelsThere;

        public SetHighestSeenCityTransaction(int city, int numberOfLevelsThere)
        {
            _city = city;
            _numberOfLevelsThere = numberOfLevelsThere;
        }

        public override void Execute(UserProgress progress)
        {
            progress.worldProgress.highestSeenCity = _city;
            progress.worldProgress.mainBranchLevelsCountInHighestSeenCity = _numberOfLevelsThere;
        }
    }
}

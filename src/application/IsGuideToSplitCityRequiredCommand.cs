/*
 * Decides whether the split-city guide should run, judging by the last revealed monument. It looks
 * at the monument's main-branch level, its city against the current city, its saved progress, and
 * where time-locked monuments stand. It returns true only when every one of those conditions
 * holds.
 */
using DG.Tweening;
using UnityEngine;
using fenlevio.city;
using fenlevio.foundation;

namespace fenlevio.application
{
    /// <summary>
    /// Command returning true if the player has revealed a new building that has a condition to reveal a new city.
    /// </summary>
    public class IsGuideToSplitCityRequiredCommand : BaseCommand
    {
        [Inject]
        protected UserDataModel _userDataModel;
        [Inject]
        protected ContentService _contentService;
        
        public bool Execute()
        {
            var buildingPath = _commandFactory.Get<GetLastRevealedMonumentCommand>().Execute();
            var buildingProgress = _userDataModel.GetProgress().GetCityProgress(buildingPath.city).GetBuildingProgress(buildingPath);
            var mainBranchLevelsCount = _commandFactory.Get<GetMainBranchLevelCountForCityCommand>().Execute(buildingPath.city);
            var currentCity = _userDataModel.GetProgress().GetWorldProgress().GetCurrentCity();
            NodePath lowestTimeLockedMonumentPath = _commandFactory.Get<GetLowestTimeLockedMonumentSeenCommand>().Execute();
            // True when the monument's level is below the city's main-branch level count; for
            // example, level 3 in a city with 5 main-branch levels passes.
            bool isBuildingCityRevealer = mainBranchLevelsCount > buildingPath.level;
            bool isCurrentCity = buildingPath.city == currentCity;
            bool hasFurtherTimetockedMonumentsThanBuildingPath = lowestTimeLockedMonumentPath.IsFurtherOnMainBranch(buildingPath);
            bool areAllTimeLockedMonumentsUnlocked = _commandFactory.Get<GetAreAllTimeLockedMonumentsUnlockedCommand>().Execute();
            
            bool isBuildingProgressValid = buildingProgress != null;
            // The monument must lie in a city other than the current one and have saved progress.
            // Also, either all time-locked monuments must be unlocked, or a seen time-locked
            // monument must lie further along the main branch.
            bool isVisitCityTutorialRequired = isBuildingCityRevealer && isCurrentCity != true && isBuildingProgressValid && (areAllTimeLockedMonumentsUnlocked || hasFurtherTimetockedMonumentsThanBuildingPath);
            return isVisitCityTutorialRequired;
        }
    }
}

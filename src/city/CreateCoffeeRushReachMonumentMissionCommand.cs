/*
 * Builds a CoffeeRushReachMonument mission only while the coffeeRush feature flag is on and the
 * player's coffee rush is in its qualification phase, judged with the injected date-time service;
 * otherwise it returns null. The mission targets the last unlocked main-branch level. It measures
 * progress in levels between the last built and the first unbuilt blocker, and it expires at the
 * qualification end.
 */
using System;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
    public class CreateCoffeeRushReachMonumentMissionCommand : BaseCommand
    {
        public CreateCoffeeRushReachMonumentMissionCommand()
        {
        }

        public Mission Execute(MissionConfig config)
        {
            Mission mission = null;
            if (this._featureFlags.coffeeRush)
            {
                IUserProgressReadonly userProgress = this._userDataModel.GetProgress();
                ICoffeeRushProgress coffeeRushProgress = userProgress.GetCoffeeRushProgress();
                if (CoffeeRushQueries.IsInQualificationPhase(coffeeRushProgress, this._dateTimeService))
                {
                    NodePath lastUnlockedMainBranchLevelPath = this._cityModel.GetLastUnlockedMainBranchLevelPath();
                    mission = new Mission
                    {
                        type = Mission.Type.CoffeeRushReachMonument,
                        bucket = config.bucket,
                        priority = config.priority,
                        target = lastUnlockedMainBranchLevelPath
                    };
                    NodePath firstUnbuiltBlocker = this._cityModel.FindFirstUnbuiltBlocker();
                    NodePath lastBuiltBlocker = this._cityModel.FindLastBuiltBlocker();
                    // Needed spans from the last built blocker to the first unbuilt one. Collected
                    // counts levels passed since the last built blocker, not including the current
                    // unlocked level. Example: a built blocker at level 10, an unbuilt one at 20
                    // and last unlocked level 15 give needed 10 and collected 4.
                    int needed = firstUnbuiltBlocker.level - lastBuiltBlocker.level;
                    int collected = lastUnlockedMainBranchLevelPath.level - 1 - lastBuiltBlocker.level;
                    mission.progress = new Mission.Progress
                    {
                        needed = needed,
                        collected = collected
                    };
                    DateTime qualificationEnd = coffeeRushProgress.GetTimeOfCoffeeRushQualificationEnd();
                    // The expiration uses the qualification end time read from the same progress
                    // object that passed the phase check.
                    mission.expirationDate = new Mission.ExpirationDate
                    {
                        date = qualificationEnd,
                        type = DateTimeType.Monotonic
                    };
                }
            }
            return mission;
        }

        [Inject]
        protected CityModel _cityModel;

        [Inject]
        protected UserDataModel _userDataModel;

        [Inject]
        protected FeatureFlags _featureFlags;

        [Inject]
        protected IDateTimeService _dateTimeService;
    }
}

using System.Collections.Generic;
using fenlevio.city;

namespace fenlevio.application {
    /// <summary> 
    /// Stateful class with methods which calculate conditions for Facebook Connection Bonus feature. 
    /// </summary>
    public class FacebookConnectionBonusConditionsCalculator {
        /// <summary>
        /// These strings are the entries collected in failedConditions and joined by FailureString,
        /// so renaming one changes the logged text.
        /// </summary>
        public static readonly string MAX_COUNT = "maxCount"; // MAX_COUNT = Show Count Condition failed
        public static readonly string MIN_LEVEL = "minLevel";
        public static readonly string TIME = "time";
        public static readonly string NEXT_LEVEL = "nextLevel";
        public static readonly string CLAIMED = "claimed";

        private readonly FacebookConnectionBonusConfig _fbConnectionBonusConfig;
        private readonly LocalHistorySerialized _localHistory;
        private readonly IUserProgressReadonly _progress;
        private readonly IFacebookService _facebookService;
        private readonly IDateTimeService _dateTimeService;

        /// <summary>
        /// Only ever appended to, never cleared, so a reused instance keeps failures from earlier
        /// checks; create a fresh calculator for each evaluation.
        /// </summary>
        public readonly List<string> failedConditions = new List<string>();


        public FacebookConnectionBonusConditionsCalculator(FacebookConnectionBonusConfig config, LocalHistorySerialized localHistory, IUserProgressReadonly progress, 
            IFacebookService facebookService, IDateTimeService dateTimeService) {
            _fbConnectionBonusConfig = config;
            _localHistory = localHistory;
            _progress = progress;
            _facebookService = facebookService;
            _dateTimeService = dateTimeService;
        }

        public bool AreConditionsSatisfied => failedConditions.Count == 0;

        /// <summary> 
        /// Calculates(checks) all the conditions for this feature including both conditions which serve only as conditions for showing bonus in UI and the other conditions which serve as conditions for showing popup.
        /// </summary>
        public void CheckAllConditions() {
            CheckConditionsForUI();
            CheckMaxShowCount();
            // Interval and cooldown only gate the popup for players not yet logged in; a logged-in
            // player is judged only on level, claim state and show count.
            if(_facebookService.LoginState != LoginState.LoggedIn) {
                CheckNextLevel();
                CheckTimeElapsed();
            }
        }

        /// <summary> 
        /// Calculates(checks) only conditions which serve as conditions for displaying corresponding buttons(main menu bonus button, Options window button).
        /// </summary>
        public void CheckConditionsForUI() {
            CheckMinLevel();
            CheckClaimed();
        }

        private void CheckMinLevel() {
            bool passed = false;
            // Checks the unlock count first because a city that is not yet unlocked may have no
            // progress to query.
            bool cityUnlocked = _progress.GetWorldProgress().GetCitiesUnlocked() >= _fbConnectionBonusConfig.minimumCity; 
            if(cityUnlocked) {
                ICityProgressReadonly cityProgress = _progress.GetCityProgress(_fbConnectionBonusConfig.minimumCity);
                // Level paths use 1 as the middle part, so the minimum level is looked up at
                // (minimumCity, 1, minimumLevel).
                NodePath minimalPath = new NodePath(_fbConnectionBonusConfig.minimumCity, 1, _fbConnectionBonusConfig.minimumLevel);
                ILevelProgressReadonly minimumLevelProgress = cityProgress.GetLevelProgress(minimalPath);
                if(minimumLevelProgress != null) {
                    passed = true;
                }
            }
            if(!passed) {
                Fail(MIN_LEVEL);
            }
        }

        private void CheckNextLevel() {
            bool passed = false;
            NodePath lastShowedOnNode = _localHistory.facebookHistory.lastShowedOnNode;
            // An invalid last-shown node adds no failure, so this check passes without comparing
            // any level.
            if(!lastShowedOnNode.IsValid()) { // should not happen but, if some issue had happened it can easily be solved by this return statement. Although condition is passed, it will not trigger, because it requires valid showed last node param 
                return;
            }
            
            // E.g. last shown on level 12 with levelInterval 5 means level 17 of the same city
            // must have progress before it passes.
            int nextLimitInCity = lastShowedOnNode.level + _fbConnectionBonusConfig.levelInterval;

            NodePath nextpath = new NodePath(lastShowedOnNode.city, 1, nextLimitInCity);
            ICityProgressReadonly cityProgress = _progress.GetCityProgress(nextpath.city);
            ILevelProgressReadonly nextLimitLevelProgress = cityProgress.GetLevelProgress(nextpath);
            if(nextLimitLevelProgress != null) {
                passed = true;
            }
            if(!passed) {
                Fail(NEXT_LEVEL);
            }
        }

        private void CheckClaimed() {
            // Being unlocked means already claimed, so true here is the failing case.
            bool passed = _progress.IsFeatureUnlocked(UnlockableFeatures.CLAIMED_FACEBOOK_BONUS);
            if(passed) {
                Fail(CLAIMED);
            }
        }

        private void CheckMaxShowCount() {
            // E.g. repeatCount 3 fails once the popup has been shown 3 times.
            if(_localHistory.facebookHistory.showCount >= _fbConnectionBonusConfig.repeatCount) {
                Fail(MAX_COUNT);
            }
        }

        private void CheckTimeElapsed() {
            bool passed = false;
            // Never shown before counts as enough time elapsed.
            if(_localHistory.facebookHistory.lastShowedAt == LocalHistorySerialized.Constants.INVALID_TIMESTAMP) {
                passed = true;
            } else {
                System.DateTime currentUTCtime = _dateTimeService.Now(DateTimeType.Utc);
                // Compared against UTC now, so lastShowedAt is expected to hold a UTC time.
                double hoursDifference = currentUTCtime.Subtract(_localHistory.facebookHistory.lastShowedAt).TotalHours;
                passed = hoursDifference >= _fbConnectionBonusConfig.minHoursInterval;
            }
            if(!passed) {
                Fail(TIME);
            }
        }

        private void Fail(string failedCondition) {
            failedConditions.Add(failedCondition);
        }
        public string FailureString => string.Join(",", failedConditions.ToArray());
    }
}

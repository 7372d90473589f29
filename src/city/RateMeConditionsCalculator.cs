/*
 * Evaluates every rate-me gate once, in the constructor, and records the key of each failed check
 * in failedConditions; callers then read AreConditionsSatisfied or FailureString. The checks read
 * config thresholds, the saved local history, player progress and the current UTC time. Checks do
 * not stop at the first failure, so several keys can be recorded together. When the history forces
 * the trigger, no check runs and the conditions count as satisfied.
 */
using System.Collections.Generic;
using fenlevio.application;
using Debug = UnityEngine.Debug;

namespace fenlevio.city
{
    /// <summary>
    /// Checks if the current state passes the conditions required to show the rate me dialog.
    /// </summary>
    public class RateMeConditionsCalculator
    {
        /// <summary>
        /// Short keys that are joined into FailureString; each one names a single failed check.
        /// </summary>
        public static readonly string NOT_ENABLED = "notEnabled";
        public static readonly string NEVER = "never";
        public static readonly string DID_NOT_LIKE_CURRENT_VERSION = "didNotLikeCurrentV";
        public static readonly string RECENT_CRASH = "recentCrash";
        public static readonly string MIN_LEVEL = "minLevel";
        public static readonly string MIN_ROUNDS = "minRounds";
        public static readonly string TIME = "time";

        
        private readonly RateMeConditions _rateMeConfig;
        private readonly LocalHistorySerialized _localHistory;
        private readonly IUserProgressReadonly _progress;
        private readonly IDateTimeService _dateTimeService;

        /// <summary>
        /// Filled by the constructor in the order the checks run.
        /// </summary>
        public readonly List<string> failedConditions = new List<string>();

        public RateMeConditionsCalculator(RateMeConditions rateMeConfig, LocalHistorySerialized localHistory,
            IUserProgressReadonly progress, IDateTimeService dateTimeService)
        {
            _rateMeConfig = rateMeConfig;
            _localHistory = localHistory;
            _progress = progress;
            _dateTimeService = dateTimeService;
            
            if (!_localHistory.rateMe.forceTrigger)
            {
                CheckIsEnabled();
                CheckNotNeverShow();
                CheckDidNotDislikeCurrentVersion();
                CheckNoRecentCrash();
                CheckMinLevel();
                CheckMinRoundsInSession();
                CheckTimeElapsed();
            }
        }
        
        public bool AreConditionsSatisfied => failedConditions.Count == 0;

        /// <summary>
        /// For example, a disabled config plus a recent crash gives "notEnabled,recentCrash"; when
        /// nothing failed the result is an empty string.
        /// </summary>
        public string FailureString => string.Join(",", failedConditions.ToArray());
        
        private void Fail(string failedCondition)
        {
            failedConditions.Add(failedCondition);
        }
        
        private void CheckIsEnabled()
        {
            if (!_rateMeConfig.isEnabled)
            {
                Fail(NOT_ENABLED);
            }
        }
        
        private void CheckNotNeverShow()
        {
            if (_localHistory.rateMe.neverShowAgain)
            {
                Fail(NEVER);
            }
        }

        private void CheckDidNotDislikeCurrentVersion()
        {
            var didDislikeCurrentVersion = _localHistory.rateMe.didNotLikeCurrentVersion;
            if(didDislikeCurrentVersion)
            {
                Fail(DID_NOT_LIKE_CURRENT_VERSION);
            }
        }
        
        private void CheckNoRecentCrash()
        {
            // A value of -1 means no crash is on record and passes. Otherwise, with
            // minSessionsWithoutCrash at 3, a count of 2 fails and a count of 3 passes.
            var noRecentCrash = _localHistory.sessionsSinceLastCrash == -1 
                                || _localHistory.sessionsSinceLastCrash >= _rateMeConfig.minSessionsWithoutCrash;
            if (!noRecentCrash)
            {
                Fail(RECENT_CRASH);
            }
        }
        
        private void CheckMinLevel()
        {
            bool isMinLevelReached = false;
            // The unlocked-city count must reach minCity before any city progress is read.
            bool hasMinCityBeenReached = _progress.GetWorldProgress().GetCitiesUnlocked() >= _rateMeConfig.minCity;
            if (hasMinCityBeenReached)
            {
                ICityProgressReadonly cityProgress = _progress.GetCityProgress(_rateMeConfig.minCity);
                // Looks up level minLevelOnMainInCity in minCity, with the middle path part fixed
                // at 1. If there is no saved progress for that level, the check fails.
                var levelPath = new NodePath(_rateMeConfig.minCity, 1, _rateMeConfig.minLevelOnMainInCity);
                ILevelProgressReadonly levelProgress = cityProgress.GetLevelProgress(levelPath);
                if (levelProgress != null)
                {
                    int tier = levelProgress.GetHighestBeatenTier();
                    // Passes when the highest beaten tier is at least minTierOnLevel; for example,
                    // tier 2 against a minimum of 2 passes.
                    if (tier >= _rateMeConfig.minTierOnLevel)
                    {
                        isMinLevelReached = true;
                    }
                }
            }
            
            if (!isMinLevelReached)
            {
                Fail(MIN_LEVEL);
            }
        }
        
        private void CheckMinRoundsInSession()
        {
            // Counts only rounds in the current session; for example, 4 rounds against a minimum
            // of 5 fails.
            var hasPlayedMinRoundsInSession = _localHistory.roundsInCurrentSession >= _rateMeConfig.minRoundsInSession;
            if (!hasPlayedMinRoundsInSession)
            {
                Fail(MIN_ROUNDS);
            }
        }
        
        private void CheckTimeElapsed()
        {
            bool hasMinTimeElapsed = false;

            // If there is no previous display on record, the check passes at once without reading
            // the clock.
            if (_localHistory.rateMe.lastShowedAt == LocalHistorySerialized.Constants.INVALID_TIMESTAMP)
            {
                hasMinTimeElapsed = true;
            }
            else
            {
                var timeNow = _dateTimeService.Now(DateTimeType.Utc);
                var timeBetweenRateMes = timeNow.Subtract(_localHistory.rateMe.lastShowedAt);
                var hoursElapsed = timeBetweenRateMes.TotalHours;
                // Compares fractional hours: a prompt shown 23.5 hours ago fails a 24-hour
                // minimum, and one shown exactly 24 hours ago passes.
                hasMinTimeElapsed = hoursElapsed >= _rateMeConfig.minHoursBetweenDisplay;
            }

            if (!hasMinTimeElapsed)
            {
                Fail(TIME);
            }
        }
    }    
}

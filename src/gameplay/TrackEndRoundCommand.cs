/*
 * Builds the end-of-round analytics event and records the round's end. Execute returns at once
 * when the start parameters suppress round tracking. Otherwise it works out the outcome and fills
 * one dictionary: first the results' own parameters, then cannon input statistics, Facebook friend
 * ranking, difficulty adjustments scaled to percent, timed event level, hat, pixie build percent
 * and extra shot packages. It then runs RecordEndOfRoundCommand and only after that passes
 * everything to the tracking service.
 */
using System;
using Facebook.Unity;
using UnityEngine;
using fenlevio.application;
using fenlevio.city;
using System.Collections.Generic;

namespace fenlevio.gameplay
{
    public class TrackEndRoundCommand : BaseNoAllocCommand
    {
        [Inject]
        protected ITrackingService _trackingService;
        [Inject]
        protected FacebookModel _facebookModel;
        [Inject]
        protected UserDataModel _userDataModel;
        [Inject]
        protected GameplayNoAllocCommands _gameplayNoAllocCommands;

        [Inject]
        protected ICannonEngine _cannonEngine;

        public void Execute(GameplayResultsParameters gameplayResultsParameters, bool wasCanceled)
        {
            if (gameplayResultsParameters.startParameters.suppressRoundTracking)
            {
                return;
            }
            String levelId = gameplayResultsParameters.startParameters.levelNameForTracking;
            TierPath tierPath = gameplayResultsParameters.startParameters.tierPath;
            TrackingRoundOutcome outcome = gameplayResultsParameters.isObjectiveComplete ? TrackingRoundOutcome.RoundWon : TrackingRoundOutcome.RoundLost;

            // Cancellation overrides the win or loss result, so a canceled round whose objective
            // was complete is still reported as quit or canceled.
            if (wasCanceled)
            {
                outcome = TrackingRoundOutcome.RoundQuitOrCanceled;
            }
            // Keys are set with the indexer, so a key written later replaces any earlier value
            // under the same key, including values added by AddToTrackingParameters.
            var data = new Dictionary<string, object>(StringComparer.Ordinal);
            gameplayResultsParameters.AddToTrackingParameters(data);
            AddCannonInputStatistics(data);
            AddFacebookData(tierPath, data);

            // Both adjustment factors are sent as whole percents, for example 0.25 becomes 25.
            var colorDifficultyValue = Mathf.RoundToInt(gameplayResultsParameters.startParameters.bubbleColorDifficultyAdjustment*100.0f);
            data["bc_diffadj"] = colorDifficultyValue;

            var shotDifficultyValue = Mathf.RoundToInt(gameplayResultsParameters.startParameters.shotCountAdjustmentFactor * 100.0f);
            data["shot_diffadj"] = shotDifficultyValue;

            var roundId = LocalHistory.Instance.previousRoundId;
            data["p_rid"] = roundId;
            // The timed event level key is only added for positive levels; a level of zero or less
            // leaves it out of the event.
            if (gameplayResultsParameters.startParameters.timedEventLevel > 0)
            {
                data["te_lvl_nb"] = gameplayResultsParameters.startParameters.timedEventLevel;
            }

            var hatId = _userDataModel.GetProgress().GetCustomizationProgress().GetCurrentUsedHatId();
            // A null or empty hat id is reported as "none", so the hat_id key is always present.
            if (String.IsNullOrEmpty(hatId))
            {
                hatId = "none";
            }
            data["hat_id"] = hatId;

            var pixiePercent = Mathf.RoundToInt(gameplayResultsParameters.pixieBuildPercent * 100f);
            data["pix"] = pixiePercent;

            var validInventory = _userDataModel.GetInventory();
            var extraShotsInventory = validInventory.GetExtraShotsInventory();
            var extraShotsPackages = extraShotsInventory.GetExtraShotsPackages();
            data["ex_shot_pack"] = extraShotsPackages;

            // The round is recorded with shots left, extra shots bought and the outcome before the
            // tracking call is made.
            _gameplayNoAllocCommands.RecordEndOfRoundCommand.Execute(tierPath,
                gameplayResultsParameters.cannonResults.shotsLeft,
                gameplayResultsParameters.cannonResults.extraShotsBought,
                outcome);

            _trackingService.TrackEndOfRound(tierPath, levelId, gameplayResultsParameters.score, outcome, data);
        }

        private void AddFacebookData(TierPath tierPath, Dictionary<string, object> data)
        {
            // When there is no Facebook player data, none of the three friend keys is added.
            if (_facebookModel.playerData != null)
            {
                // Rank starts at 1 and grows by one for each friend with a strictly higher
                // highscore on this level; ties do not lower the rank. For example, with a player
                // score of 500 and friend scores of 700, 500 and 300, rank is 2 and
                // friendsWhoPlayed is 3.
                var rank = 1;
                var friendsWhoPlayed = 0;

                var cityProgress = _userDataModel.GetProgress().GetCityProgress(tierPath.City);
                var levelProgress = cityProgress.GetLevelProgress(tierPath.nodePath);

                // If the player has no progress on this level, the friend loop is skipped and rank
                // 1 with zero friends who played is reported.
                if (levelProgress != null)
                {
                    foreach (var fbFriend in _facebookModel.friendProgressDataList)
                    {
                        var friendCityProgress = fbFriend.Progress.GetCityProgress(tierPath.City);
                        var friendLevelProgress = friendCityProgress.GetLevelProgress(tierPath.nodePath);
                        if (friendLevelProgress != null)
                        {
                            friendsWhoPlayed++;
                            if (friendLevelProgress.GetHighscore() > levelProgress.GetHighscore())
                            {
                                rank++;
                            }
                        }
                    }
                }

                // The friend count comes from friendDataList, while the ranking above walks
                // friendProgressDataList.
                data["pfbf"] = _facebookModel.friendDataList.Count;
                data["pfbf_lvl"] = friendsWhoPlayed;
                data["fbf_r"] = rank;
            }
        }

        /// <summary>
        /// Copies eight aim and input counters from the cannon engine's statistics into the event
        /// as they are returned.
        /// </summary>
        private void AddCannonInputStatistics(Dictionary<string, object> data)
        {
            var cannonStats = _cannonEngine.GetCannonStatistics();
            data["ci_short"] = cannonStats.GetTotalShortRangeAimPercent();
            data["ci_mid"] = cannonStats.GetTotalMidRangeAimPercent();
            data["ci_long"] = cannonStats.GetTotalLongRangeAimPercent();
            data["ci_num_taps"] = cannonStats.GetNumTaps();
            data["ci_num_aims"] = cannonStats.GetNumDrags();
            data["ci_num_cancel"] = cannonStats.GetNumCancels();
            data["ci_short_start"] = cannonStats.GetNumShortAimStart();
            data["ci_short_cancel"] = cannonStats.GetNumShortAimStartCancel();
        }
    }
}

/*
 * Sends the start-of-round tracking event for the current level and records the round in
 * LocalHistory. It first resolves the level name to report by applying overrides, the
 * segmented-level hash and a timed event prefix. It then gathers flags and difficulty values into
 * a parameter dictionary and stores the final name on the gameplay parameters for end-of-round
 * tracking. Finally it calls the tracking service and saves LocalHistory.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using fenlevio.application;
using fenlevio.city;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public class TrackStartRoundCommand : BaseNoAllocCommand
    {
        [Inject] protected LevelModel                             _levelModel;
        [Inject] protected ITrackingService                       _trackingService;
        [Inject] protected CommandFactory                         _commandFactory;
        [Inject] protected GameStatisticsModel                    _gameStatisticsModel;
        [Inject] protected UserDataModel                          _userDataModel;
        [Inject] protected TimedRewardsGameplaySnapshotModel      _timedRewardsGameplaySnapshotModel;

        public void Execute()
        {
            var gameplayParameters = _levelModel.gameplayParameters;
            // When tracking is suppressed, nothing is sent and LocalHistory is left untouched.
            if (gameplayParameters.suppressRoundTracking)
            {
                return;
            }

            var levelName = gameplayParameters.levelName;

            var levelNameOverrideWrapper = gameplayParameters.overrides.levelName;
            if (levelNameOverrideWrapper.isEnabled)
            {
                // An override value with the "!!!JSON2:" prefix is reported under a fixed name
                // instead of its raw value.
                if(levelNameOverrideWrapper.value.StartsWith("!!!JSON2:"))
                {
                    levelName = "over_the_air_json_level";
                }
                else
                {
                    levelName = levelNameOverrideWrapper.value;
                }
            }

            // This check runs after the override step, so an override value with the "!!!SEG:"
            // prefix is also replaced by the hash.
            if (levelName.StartsWith("!!!SEG:"))
            {
                levelName = gameplayParameters.segmentedLevelNameHash;
            }

            var levelPath = gameplayParameters.tierPath;

            // With the ordinal comparer, keys match only on the exact character sequence.
            var parameters = new Dictionary<string, object>(StringComparer.Ordinal);

            // Boolean facts are sent as the integers 1 or 0.
            parameters["bldr"] = gameplayParameters.builderReward != null ? 1 : 0;
            parameters["in_dc"] = _commandFactory.Get<GetIfLevelInDailyChallengeCommand>().Execute(gameplayParameters.tierPath.nodePath).wasItemFound ? 1 : 0;

            if(!string.IsNullOrEmpty(gameplayParameters.showMeId))
            {
                parameters["sm_id"] = gameplayParameters.showMeId;
            }
            if(!string.IsNullOrEmpty(gameplayParameters.missionId))
            {
                parameters["m_id"] = gameplayParameters.missionId;
            }
            // These flags come from the snapshot model, so a booster reward already removed by
            // UseTimedRewardCommand reports 0.
            parameters["free_bst_rm_hinge"] = _timedRewardsGameplaySnapshotModel.HasActiveBoosterReward(BoostType.RemoveHinge) ? 1 : 0;
            parameters["free_bst_fireball"] = _timedRewardsGameplaySnapshotModel.HasActiveBoosterReward(BoostType.Fireball) ? 1 : 0;
            parameters["free_bst_bmb_rsh"] = _timedRewardsGameplaySnapshotModel.HasActiveBoosterReward(BoostType.BombRush) ? 1 : 0;

            var wasPowerUpVideoOfferingSeenBefore = _gameStatisticsModel.statistics.videoAds.wasWatchVideoToPowerUpVisible;
            parameters["pwup_v"] = wasPowerUpVideoOfferingSeenBefore ? 1 : 0;

            // Difficulty factors are scaled to whole percentages; for example, 0.137 becomes 13.7,
            // which rounds to 14.
            var bubbleColorAdjust = Mathf.RoundToInt(gameplayParameters.bubbleColorDifficultyAdjustment*100);
            parameters["bc_diffadj"] = bubbleColorAdjust;
            var shotCountAdjust = Mathf.RoundToInt(gameplayParameters.shotCountAdjustmentFactor*100);
            parameters["shot_diffadj"] = shotCountAdjust;

            parameters["p_rid"] = LocalHistory.Instance.previousRoundId;

            // timed event level values
            if (gameplayParameters.timedEventLevel > 0)
            {
                parameters["te_lvl_nb"] = gameplayParameters.timedEventLevel;
            }

            // append the TE id to the level name to have unique levels for the dashboards
            if (gameplayParameters.IsPartOfTimedEventType(TimedEventConstants.Type.TreasureHunt)
                || gameplayParameters.IsPartOfTimedEventType(TimedEventConstants.Type.Survival))
            {
                // Example: timed event id "abc" and level "lvl5" give "abc_lvl5". The prefix is
                // applied after the segmented-hash substitution.
                levelName = $"{gameplayParameters.timedEvent.id}_{levelName}";
            }

            string hatId = _userDataModel.GetProgress().GetCustomizationProgress().GetCurrentUsedHatId();
            // A null or empty hat id is sent as "none".
            hatId = !string.IsNullOrEmpty(hatId) ? hatId : "none";
            parameters["hat_id"] = hatId;

            // needed to track end of gameplay
            gameplayParameters.levelNameForTracking = levelName;

            // The name sent here matches the one just stored for end-of-round tracking.
            _trackingService.TrackStartOfRound(levelPath, levelName, parameters);

            // Local history is updated and saved only after the start event has been sent.
            LocalHistory.Instance.OnStartRound(levelPath.ToFormattedId());
            LocalHistory.Save();
        }
    }
}

/*
 * Collects the outcome of one played level and turns it into tracking data. Nested structs group
 * cannon, objective, companion, daily-challenge and tracking-only results; AddToTrackingParameters
 * writes them, the start parameters, game statistics and resource and coin totals into a caller's
 * dictionary under short keys.
 */
using System.Collections.Generic;
using fenlevio.city.config;
using System;
using fenlevio.gameplay.config;
using fenlevio.gameplay;

namespace fenlevio.application {
    public class GameplayResultsParameters {
        public GameplayStartParameters startParameters;
        public bool isObjectiveComplete;
        public int score;
        public int competitionResourceAmount;
        public int piggyBankRewardAmount;
        public LevelTierRewards oneTimeRewards;
        public BuilderTierConfig collectedBuilder;
        public int percentComplete;
        public GameStatistics gameStatistics;
        public bool isFirstWin;
        public bool isNewHighscore;
        /// <summary>
        /// Initialized here, so it is non-null unless reassigned.
        /// </summary>
        public ResourceCollection gatheredResources = new ResourceCollection();
        public float pixieBuildPercent;
        public CannonResults cannonResults;
        public ObjectiveResults objectiveResults;
        public CompanionResults companionResults;
        public DailyChallengeItem dailyChallengeItemCollected;
        public ResultIndependentTrackingData resultIndependentTrackingData;
        /// <summary>
        /// Assigns through the indexer, so keys already in data are overwritten rather than causing
        /// an error; enums are written as ints and flags as 1 or 0, e.g. isInDailyChallenge true
        /// gives in_dc = 1.
        /// </summary>
        public void AddToTrackingParameters(Dictionary<string, object> data) {
            data["mmove"] = cannonResults.shotsGiven;
            data["move"] = cannonResults.shotsFired;
            data["mvsleft"] = cannonResults.shotsLeft;
            data["mvs_xtra"] = cannonResults.extraShotsBought;
            data["obj_t"] = (int)objectiveResults.objectiveType;
            data["mobj"] = objectiveResults.goal;
            data["obj"] = objectiveResults.progress;
            data["comp_t"] = (int)companionResults.powerUpType;
            data["s_y"] = percentComplete;
            data["in_dc"] = resultIndependentTrackingData.isInDailyChallenge ? 1 : 0;
            data["bldr"] = resultIndependentTrackingData.hasBuilder ? 1 : 0;
            // Show-me and mission ids are optional: a null or empty id leaves its key out of data
            // entirely.
            if (!String.IsNullOrEmpty(startParameters.showMeId)) {
                data["sm_id"] = startParameters.showMeId;
            }
            if (!string.IsNullOrEmpty(startParameters.missionId)) {
                data["m_id"] = startParameters.missionId;
            }

            gameStatistics.AddToTrackingParameters(data);

            TrackingService.AddNetResourcesToParameters(gatheredResources, data);
            // Missing one-time rewards count as 0 coins, so the net-coins entry is still written.
            int rewardCoins = (oneTimeRewards == null) ? 0 : oneTimeRewards.coins;
            TrackingService.AddNetCoinsToParameters(rewardCoins, data);

            // The competition amount is reported only for a completed objective in a level
            // belonging to a Competition timed event; otherwise n_comp_cu is not set.
            if (startParameters.IsPartOfTimedEventType(TimedEventConstants.Type.Competition) && isObjectiveComplete) {
                data["n_comp_cu"] = competitionResourceAmount;
            }
        }

        /// <summary>
        /// Value types: an unset field of any of these structs reads as zeros and false, so it
        /// still yields tracking values instead of a null error.
        /// </summary>
        public struct CannonResults
        {
            public int shotsGiven;
            public int shotsFired;
            public int shotsLeft;
            public int extraShotsBought;
        }
        public struct ObjectiveResults {
            public ObjectiveType objectiveType;
            public int progress;
            public int goal;
        }

        public struct CompanionResults {
            public PowerUpType powerUpType;
        }

        public struct DailyChallengeItem {
            public bool wasItemFound;
            public int objectiveIndex;
        }

        public struct ResultIndependentTrackingData {
            public bool hasBuilder;
            public bool isInDailyChallenge;
        }
    }
}

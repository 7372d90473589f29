/*
 * Represents a survival timed event on the gameplay track, deriving everything from the survival
 * config's level nodes, stages and rewards plus a single count of levels beaten read from the
 * survival progress. IsComplete and GetProgressPercentForTracking compare that count with the
 * number of level nodes. GetFirstUncollectedReward walks the beaten nodes for an unclaimed reward.
 * GetCurrentStageConfig maps the count, less one when the last beaten level's reward is still
 * unclaimed, onto a stage. CreateMission and GetCurrentStageEnum both rely on that stage lookup.
 */
using System;
using System.Collections.Generic;

namespace fenlevio.application
{
    public class SurvivalTimedEvent : TimedEvent
    {
        public SurvivalTimedEvent()
        {
        }

        public override TimedEventConstants.Type Type
        {
            get { return TimedEventConstants.Type.Survival; }
        }

        public override TimedEventConstants.ParallelTimedEventsTrack Track
        {
            get { return TimedEventConstants.ParallelTimedEventsTrack.Gameplay; }
        }

        /// <summary>
        /// Completion is reached once the beaten count meets or passes the number of level nodes,
        /// so a config with no nodes counts as complete at once.
        /// </summary>
        public override bool IsComplete()
        {
            SurvivalTimedEventConfig survivalConfig = config.survivalConfig;
            int totalLevels = survivalConfig.levelNodes.Count;
            ITimedEventSurvivalProgressReadonly timedEventProgress = progress.GetSurvivalProgress();
            bool isComplete = timedEventProgress.GetNumberOfLevelsBeaten() >= totalLevels;
            return isComplete;
        }

        /// <summary>
        /// Returns the reward whose id matches the first beaten node, in node order, that still has
        /// an uncollected reward, or null when every beaten node is claimed or no reward id
        /// matches.
        /// </summary>
        public override TimedEventRewards GetFirstUncollectedReward()
        {
            TimedEventRewards rewards = null;
            SurvivalTimedEventConfig survivalConfig = config.survivalConfig;
            ITimedEventSurvivalProgressReadonly survivalProgress = progress.GetSurvivalProgress();

            List<TimedEventRewards> allRewards = survivalConfig.allRewards;

            // Only nodes up to the beaten count are checked, so rewards of levels not yet reached
            // are never offered.
            for (int i = 0; i < survivalProgress.GetNumberOfLevelsBeaten(); i++)
            {
                TimedEventLevelNode levelNode = survivalConfig.levelNodes[i];
                bool hasUncollectedReward = LevelNodeHasUncollectedReward(levelNode);
                if (hasUncollectedReward)
                {
                    rewards = allRewards.Find(r => r.id == levelNode.rewardId);
                    break;
                }
            }

            return rewards;
        }

        public override int GetProgressPercentForTracking()
        {
            int totalLevels = config.survivalConfig.levelNodes.Count;
            ITimedEventSurvivalProgressReadonly timedEventProgress = progress.GetSurvivalProgress();
            // Float division keeps the fraction before scaling, e.g. 1 of 3 levels gives 33.33,
            // rounded to 33.
            return UnityEngine.Mathf.RoundToInt(((float) timedEventProgress.GetNumberOfLevelsBeaten() / (float) totalLevels) * 100);
        }

        public override string GetLocalizedPreviewDescriptionText()
        {
            return LocalizationHelpers.GetTimedEventSurvivalPreviewDescription(config.contentId);
        }

        /// <summary>
        /// Builds a mission for the current stage only, counting progress relative to the stage
        /// start; returns null once the stage's level count is reached.
        /// </summary>
        public override fenlevio.city.Mission CreateMission(int bucket, int priority)
        {
            fenlevio.city.Mission mission = null;
            SurvivalStageConfig stage = GetCurrentStageConfig();
            ITimedEventSurvivalProgressReadonly timedEventProgress = progress.GetSurvivalProgress();
            // Levels beaten before the stage starts are subtracted. Example: minLevel 5,
            // levelCount 5, 7 beaten gives 2 of 5.
            int collected = timedEventProgress.GetNumberOfLevelsBeaten() - stage.minLevel;
            int needed = stage.levelCount;
            if (collected < needed)
            {
                mission = new fenlevio.city.Mission();
                mission.type = fenlevio.city.Mission.Type.TimedEvent;
                mission.bucket = bucket;
                mission.priority = priority;
                mission.progress.collected = collected;
                mission.progress.needed = needed;
                mission.timedEvent = this;
                // The mission expires with the event, and the end date is read as server time.
                mission.expirationDate.date = endDate;
                mission.expirationDate.type = DateTimeType.Server;
            }
            return mission;
        }

        public override bool HasHatReward()
        {
            // True when any reward group in the config contains at least one hat reward.
            return config.survivalConfig.allRewards.Exists(timedEventReward => timedEventReward.rewards.Exists(rewardConfig => rewardConfig.IsHat));
        }

        /// <summary>
        /// Falls back to Invalid when no stage matches the progress.
        /// </summary>
        public TimedEventConstants.SurvivalStage GetCurrentStageEnum()
        {
            SurvivalStageConfig stage = GetCurrentStageConfig();
            if (stage != null)
            {
                return stage.GetStageEnum();
            }
            return TimedEventConstants.SurvivalStage.Invalid;
        }

        /// <summary>
        /// Picks the stage that contains the number of levels whose rewards have been collected,
        /// not simply the number beaten, so the stage does not advance until the last reward is
        /// claimed.
        /// </summary>
        public SurvivalStageConfig GetCurrentStageConfig()
        {
            List<SurvivalStageConfig> stages = config.survivalConfig.stages;
            ITimedEventSurvivalProgressReadonly timedEventProgress = progress.GetSurvivalProgress();
            int numLevelsBeaten = timedEventProgress.GetNumberOfLevelsBeaten();
            // Only the most recently beaten level is checked for an unclaimed reward. Example: 7
            // beaten with node 6 still unclaimed gives 6.
            int numCollectedRewards = numLevelsBeaten;

            if (numLevelsBeaten > 0)
            {
                int lastLevelIndex = numLevelsBeaten - 1;
                if (LevelNodeHasUncollectedReward(config.survivalConfig.levelNodes[lastLevelIndex]))
                {
                    numCollectedRewards--;
                }
            }

            // Needs at least one stage, since stages[0] seeds the search.
            SurvivalStageConfig lowestLevelConfig = stages[0];
            foreach (SurvivalStageConfig stage in stages)
            {
                if (stage.ContainsLevel(numCollectedRewards))
                {
                    return stage;
                }
                // Keeps the stage with the largest minLevel seen so far, used below when progress
                // lies beyond every stage.
                if (lowestLevelConfig.minLevel < stage.minLevel)
                {
                    lowestLevelConfig = stage;
                }
            }
            
            // When every level node is beaten, the count can fall past all stages, and the stage
            // with the largest minLevel is returned instead.
            if (config.survivalConfig.levelNodes.Count == numLevelsBeaten)
            {
                return lowestLevelConfig;
            }

            // Any other count outside all stages is logged and yields null, which
            // GetCurrentStageEnum turns into Invalid.
            SBDebug.LogWarning("Number of levels beaten and collected is " + numCollectedRewards
                               + " which is outside of all stages of " + this.id, null);
            return null;
        }

        public override bool SupportsPreview()
        {
            return true;
        }
    }
}

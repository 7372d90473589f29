/*
 * Represents a treasure hunt timed event on the gameplay track, where progress is one count of
 * levels beaten compared against the treasure hunt config's level nodes. Completion, tracking
 * percent, the next reward to claim and the city mission all derive from that count. Unlike the
 * survival event, the mission spans the whole event rather than a stage. The preview text also
 * reports the level count and the active duration in days.
 */
using System;
using System.Collections.Generic;

namespace fenlevio.application
{
    public class TreasureHuntTimedEvent : TimedEvent
    {
        public TreasureHuntTimedEvent()
        {
        }

        public override TimedEventConstants.Type Type
        {
            get { return TimedEventConstants.Type.TreasureHunt; }
        }

        public override TimedEventConstants.ParallelTimedEventsTrack Track
        {
            get { return TimedEventConstants.ParallelTimedEventsTrack.Gameplay; }
        }

        /// <summary>
        /// Complete once the beaten count meets or passes the node count; an empty node list counts
        /// as complete.
        /// </summary>
        public override bool IsComplete()
        {
            TreasureHuntTimedEventConfig treasureHuntConfig = config.treasureHuntConfig;
            int totalLevels = treasureHuntConfig.levelNodes.Count;
            ITreasureHuntProgressReadonly timedEventProgress = progress.GetTreasureHuntProgress();
            bool isComplete = timedEventProgress.GetNumLevelsBeaten() >= totalLevels;
            return isComplete;
        }

        /// <summary>
        /// Scans beaten nodes in order and returns the reward matching the first node with an
        /// uncollected reward, or null if none is found or no reward id matches.
        /// </summary>
        public override TimedEventRewards GetFirstUncollectedReward()
        {
            TimedEventRewards rewards = null;
            TreasureHuntTimedEventConfig treasureHuntConfig = config.treasureHuntConfig;
            ITreasureHuntProgressReadonly timedEventProgress = progress.GetTreasureHuntProgress();

            List<TimedEventRewards> allRewards = treasureHuntConfig.allRewards;

            for (int i = 0; i < timedEventProgress.GetNumLevelsBeaten(); i++)
            {
                TimedEventLevelNode levelNode = treasureHuntConfig.levelNodes[i];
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
            int totalLevels = config.treasureHuntConfig.levelNodes.Count;
            ITreasureHuntProgressReadonly timedEventProgress = progress.GetTreasureHuntProgress();
            // Example: 4 of 10 levels gives 0.4 × 100 = 40.
            return UnityEngine.Mathf.RoundToInt(((float) timedEventProgress.GetNumLevelsBeaten() / (float) totalLevels) * 100);
        }

        public override string GetLocalizedPreviewDescriptionText()
        {
            string contentId = config.contentId;
            TimeSpan totalActiveDuration = GetTotalActiveDuration();
            int numLevels = config.treasureHuntConfig.levelNodes.Count;
            // Partial days round up, so an active duration of 2.1 days is shown as 3.
            int eventDurationInDays = (int) Math.Ceiling(totalActiveDuration.TotalDays);
            return LocalizationHelpers.GetTimedEventTreasureHuntPreviewDescription(contentId, numLevels, eventDurationInDays);
        }

        /// <summary>
        /// One mission tracks all levels, e.g. 4 beaten of 10 gives collected 4 and needed 10;
        /// returns null once all levels are beaten.
        /// </summary>
        public override fenlevio.city.Mission CreateMission(int bucket, int priority)
        {
            fenlevio.city.Mission mission = null;
            ITreasureHuntProgressReadonly timedEventProgress = progress.GetTreasureHuntProgress();
            int numLevelsBeaten = timedEventProgress.GetNumLevelsBeaten();
            int numLevels = config.treasureHuntConfig.levelNodes.Count;
            if (numLevelsBeaten < numLevels)
            {
                mission = new fenlevio.city.Mission();
                mission.type = fenlevio.city.Mission.Type.TimedEvent;
                mission.bucket = bucket;
                mission.priority = priority;
                mission.progress.collected = numLevelsBeaten;
                mission.progress.needed = numLevels;
                mission.timedEvent = this;
                // The mission expires with the event, with the end date read as server time.
                mission.expirationDate.date = endDate;
                mission.expirationDate.type = DateTimeType.Server;
            }
            return mission;
        }

        public override bool HasHatReward()
        {
            // True when any reward group holds at least one hat reward.
            return config.treasureHuntConfig.allRewards.Exists(timedEventReward => timedEventReward.rewards.Exists(rewardConfig => rewardConfig.IsHat));
        }

        public override bool SupportsPreview()
        {
            return true;
        }
    }
}

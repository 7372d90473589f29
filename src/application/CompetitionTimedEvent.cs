/*
 * Models a competition timed event on the gameplay track. It reads the player's competition
 * progress (collected resource amount, last-seen amount, claim and commitment flags) and compares
 * it with the competition config: the qualification threshold, rank-based reward tiers and tier
 * multipliers. CreateMission combines these checks to decide whether a mission shows qualification
 * progress. It never reports completion, uncollected rewards or tracking progress. Unclaimed
 * rewards depend only on whether progress allows claiming the tournament reward.
 */
using System;

using Random = System.Random;

using UnityEngine.Assertions;

using fenlevio.city;
using JetBrains.Annotations;

namespace fenlevio.application
{
    public class CompetitionTimedEvent : TimedEvent
    {
        public CompetitionTimedEvent()
        {
        }

        /// <summary>
        /// True while the collected amount exceeds the amount last seen. For example, 40 collected
        /// with 25 seen gives true, and equal amounts give false.
        /// </summary>
        public bool IsProgressPending()
        {
            ITimedEventCompetitionProgressReadonly progress = this.progress.GetCompetitionProgress();
            int resourceAmount = progress.GetCompetitionResourceAmount();
            int seenResourceAmount = progress.GetLastSeenCompetitionResourceAmount();
            return (seenResourceAmount < resourceAmount);
        }

        /// <summary>
        /// Qualification is inclusive: with a threshold of 100, exactly 100 collected qualifies.
        /// </summary>
        public bool IsQualifiedForTournament()
        {
            int resourceAmount = progress.GetCompetitionProgress().GetCompetitionResourceAmount();
            int qualificationAmount = config.competitionConfig.qualificationResourceAmount;
            return resourceAmount >= qualificationAmount;
        }

        public bool HasClaimedQualificationReward()
        {
            return progress.GetCompetitionProgress().HasClaimedQualificationReward();
        }

        public bool IsCommittedToEnterTournament()
        {
            return progress.GetCompetitionProgress().IsCommittedToEnterTournament();
        }

        [NotNull]
        public TimedEventRewards GetQualificationRewards()
        {
            return config.competitionConfig.qualificationRewards;
        }

        /// <remarks>
        /// Returns -1 if the leadeboard position is worse than the worst
        /// named position that has a configured reward
        /// </remarks>
        public int GetRewardTierIndex(int rank)
        {
            // Both ends of each rank range count as a match. The loop checks every tier without
            // stopping, so if ranges overlap the last matching tier wins. With tiers [1–1] and
            // [2–10], rank 5 gives 1 and rank 11 gives -1.
            int rewardTier = -1;

            for (int i = 0; i < config.competitionConfig.competitionRewardTiers.Count; i++)
            {
                CompetitionRewardTier tierCandidate = config.competitionConfig.competitionRewardTiers[i];
                if (tierCandidate.minRank <= rank && rank <= tierCandidate.maxRank)
                {
                    rewardTier = i;
                }
            }

            return rewardTier;
        }

        [CanBeNull]
        public TimedEventRewards GetTournamentRewards(int rank)
        {
            TimedEventRewards rewardsInfo = null;
            int rewardTier = GetRewardTierIndex(rank);
            // Ranks that match no tier get -1 from GetRewardTierIndex, and this guard makes the
            // method return null for them.
            if (rewardTier >= 0 && rewardTier < config.competitionConfig.competitionRewardTiers.Count)
            {
                CompetitionRewardTier tier = config.competitionConfig.competitionRewardTiers[rewardTier];
                // Rewards are matched to the tier by id. The loop does not break, so if ids
                // repeat, the last matching entry is returned.
                foreach (TimedEventRewards rewards in config.competitionConfig.competitionRewards)
                {
                    if (rewards.id == tier.id)
                    {
                        rewardsInfo = rewards;
                    }
                }
                // A tier with no matching rewards entry only logs a warning, and the method
                // returns null.
                if (rewardsInfo == null)
                {
                    SBDebug.LogWarning("Unable to find reward for reward tier", tier.id);
                }
            }
            return rewardsInfo;
        }

        public int GetTierMultiplier(int tier)
        {
            // Tiers 1 to 3 map to the configured multipliers. Any other tier, such as 0 or 4, logs
            // a warning and keeps the fallback of 1.
            int multiplierResult = 1;
            switch (tier)
            {
                case 1:
                    multiplierResult = config.competitionConfig.firstTierMultiplier;
                    break;
                case 2:
                    multiplierResult = config.competitionConfig.secondTierMultiplier;
                    break;
                case 3:
                    multiplierResult = config.competitionConfig.thirdTierMultiplier;
                    break;
                default:
                    SBDebug.LogWarning("Invalid tier for competition multiplier", tier.ToString());
                    break;
            }

            return multiplierResult;
        }

        public override TimedEventConstants.Type Type
        {
            get { return TimedEventConstants.Type.Competition; }
        }
        public override TimedEventConstants.ParallelTimedEventsTrack Track
        {
            get { return TimedEventConstants.ParallelTimedEventsTrack.Gameplay; }
        }

        /// <summary>
        /// This event never reports completion, uncollected rewards or tracking progress. Its
        /// reward state is exposed through the HasUnclaimedRewards override instead.
        /// </summary>
        public override bool IsComplete()
        {
            return false;
        }

        [CanBeNull]
        public override TimedEventRewards GetFirstUncollectedReward()
        {
            return null;
        }

        public override int GetProgressPercentForTracking()
        {
            return 0;
        }

        public override string GetLocalizedPreviewDescriptionText()
        {
            return LocalizationHelpers.GetTimedEventCompetitionPreviewDescription(config.contentId);
        }

        [CanBeNull]
        public override Mission CreateMission(int bucket, int priority)
        {
            // The mission expires at the event's end date, read as server time.
            Mission mission = new Mission
            {
                type = Mission.Type.TimedEvent,
                bucket = bucket,
                priority = priority,
                timedEvent = this,
                expirationDate =
                {
                    date = endDate,
                    type = DateTimeType.Server
                }
            };

            // Qualification progress is attached only before the player commits to the tournament,
            // and only while the player is unqualified or has unseen collected resources. For
            // example, 120 of 100 collected with 120 seen and no commitment gives a mission
            // without progress.
            if (!IsCommittedToEnterTournament() && (!IsQualifiedForTournament() || IsProgressPending()))
            {
                mission.progress = new Mission.Progress
                {
                    collected = progress.GetCompetitionProgress().GetCompetitionResourceAmount(),
                    needed = config.competitionConfig.qualificationResourceAmount
                };
            }

            return mission;
        }

        public override bool HasHatReward()
        {
            return false;
        }

        public override bool SupportsPreview()
        {
            return true;
        }

        public override bool HasUnclaimedRewards()
        {
            // Overrides the base check, which tests GetFirstUncollectedReward, and that method
            // always returns null for this event.
            return progress.GetCompetitionProgress().IsAllowedToClaimTournamentReward();
        }
    }
}

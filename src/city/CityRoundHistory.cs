using System;
using System.Collections.Generic;
using fenlevio.city;

namespace fenlevio.application
{
    /// <summary>
    /// The rounds played in a city by round id, and the highest beaten level when recording began
    /// (an invalid path while not recording). Level ranges below are inclusive.
    /// </summary>
    [Serializable]
    public class CityRoundHistory : ICityRoundHistoryReadonly
    {
        public NodePath maxLevelAtStartOfRecording;
        public Dictionary<string, RoundProgressEntry> roundsPlayed = new Dictionary<string, RoundProgressEntry>(StringComparer.Ordinal);

        public CityRoundHistory()
        {
        }

        /// <summary>
        /// Won rounds over all rounds of the tier in the level range; 0 when there are none.
        /// </summary>
        public float GetWinRate(int minLevel, int maxLevel, int tier)
        {
            int rounds = 0;
            int wins = 0;
            foreach (var entry in roundsPlayed.Values)
            {
                if (entry.IsInRange(minLevel, maxLevel, tier))
                {
                    rounds++;
                    if (entry.GetOutcome() == TrackingRoundOutcome.RoundWon)
                    {
                        wins++;
                    }
                }
            }
            return rounds == 0 ? 0f : (float) wins / rounds;
        }

        /// <summary>
        /// Average shots left over the won rounds of the tier in the level range; 0 when there are
        /// none.
        /// </summary>
        public float GetAverageShotsLeft(int minLevel, int maxLevel, int tier)
        {
            int wins = 0;
            int shotsLeft = 0;
            foreach (var entry in roundsPlayed.Values)
            {
                if (entry.IsInRange(minLevel, maxLevel, tier) && entry.GetOutcome() == TrackingRoundOutcome.RoundWon)
                {
                    wins++;
                    shotsLeft += entry.GetShotsLeft();
                }
            }
            return wins == 0 ? 0f : (float) shotsLeft / wins;
        }

        public int GetTotalWins(int minLevel, int maxLevel)
        {
            int wins = 0;
            foreach (var entry in roundsPlayed.Values)
            {
                if (entry.IsInRange(minLevel, maxLevel) && entry.GetOutcome() == TrackingRoundOutcome.RoundWon)
                {
                    wins++;
                }
            }
            return wins;
        }

        public bool HasStartedRecording()
        {
            return maxLevelAtStartOfRecording.IsValid();
        }

        /// <summary>
        /// True when recording began while the player stood at or before the level of the city.
        /// </summary>
        public bool StartedRecordingAtOrBefore(int city, int level)
        {
            if (!HasStartedRecording())
            {
                return false;
            }
            return maxLevelAtStartOfRecording.city < city
                   || (maxLevelAtStartOfRecording.city == city && maxLevelAtStartOfRecording.level <= level);
        }

        /// <summary>
        /// Rounds are joined by id; the earlier start of recording is kept.
        /// </summary>
        public static CityRoundHistory Merge(CityRoundHistory history1, CityRoundHistory history2)
        {
            var result = new CityRoundHistory();
            result.roundsPlayed = CollectionsMergeHelper.MergeWithoutConflictHandling(
                history1.roundsPlayed, history2.roundsPlayed, (r1, r2) => r1);
            NodePath start1 = history1.maxLevelAtStartOfRecording;
            NodePath start2 = history2.maxLevelAtStartOfRecording;
            if (!start1.IsValid())
            {
                result.maxLevelAtStartOfRecording = start2;
            }
            else if (!start2.IsValid())
            {
                result.maxLevelAtStartOfRecording = start1;
            }
            else
            {
                bool firstIsEarlier = start1.city < start2.city || (start1.city == start2.city && start1.level <= start2.level);
                result.maxLevelAtStartOfRecording = firstIsEarlier ? start1 : start2;
            }
            return result;
        }
    }
}

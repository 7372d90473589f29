/*
 * Declares a read view of the daily challenge: its city, remaining nodes, id, objective, reward,
 * refresh and creation times, past objectives, validity and collected state.
 */
using System;
using System.Collections.Generic;
using fenlevio.city;

namespace fenlevio.application
{
    public interface IDailyChallengeInventoryReadonly
    {
        /// <summary>
        /// Both checks take the current time as a parameter instead of reading a clock, so the
        /// caller decides which time is used.
        /// </summary>
        bool TimeUp(DateTime now);
        bool IsActive(DateTime now);

        int GetCity();
        List<NodePath> GetRemainingNodes();
        string GetUUID();
        int GetObjective();
        Reward GetReward();
        DateTime GetRefreshTime();
        bool IsValid();
        List<int> GetPastObjectives();
        DateTime GetCreationTime();

        bool GetCollected();
    }
}

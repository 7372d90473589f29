/*
 * Declares read access to league data keyed by league id, plus a writable extension that adds
 * AccessLeagueInfo. The read view reports validity, membership, whether a refresh is needed at a
 * given time, updated points, and whether the league is over.
 */
using System;
using System.Collections.Generic;
using Alsanor.Leagues;

namespace fenlevio.application
{
    public interface ILeagueDatabase : ILeagueDatabaseReadonly
    {
        LeagueInfo AccessLeagueInfo(string leagueId);
    }

    public interface ILeagueDatabaseReadonly
    {
        bool HasValidLeagueData(string leagueId);
        bool IsMemberOfLeague(string leagueId);
        bool IsRefreshRequired(string leagueId, DateTime now);
        bool HasUpdatedPoints(string leagueId);
        bool IsLeagueOver(string leagueId);
        /// <summary>
        /// Members can be read by user id, one by one through GetLeagueMember with an index below
        /// GetLeagueMemberCount, or as a list sorted by rank for a player.
        /// </summary>
        LeagueEntry GetUser(string leagueId, string playerUserId);
        int GetLeagueMemberCount(string leagueId);
        LeagueEntry GetLeagueMember(string leagueId, int index);
        List<LeagueEntry> GetRankSortedMembers(string leagueId, string playerUserId);
    }
}

// Stand-in for the maker's leagues service (Alsanor.Leagues): no server, so each league holds only this player.
// It lives in src because its constructor takes ISbsNetworking from Helpshift_All_DevSig.cs.
using System;
using System.Collections.Generic;
using Alsanor.Core.Network;
using Alsanor.Services.Authentication;

namespace Alsanor.Leagues
{
    [Serializable]
    public class LeagueUserData
    {
        public string FBID;
    }

    /// <summary>
    /// One row of a league's standings.
    /// </summary>
    [Serializable]
    public class LeagueEntry
    {
        public string sbs_user_id;
        public string name;
        public int points;
        public LeagueUserData user_data = new LeagueUserData();
    }

    /// <summary>
    /// The player as sent when joining a league.
    /// </summary>
    public class PlayerInLeague
    {
        public readonly string name;
        public readonly string facebookId;
        public readonly int points;
        public readonly string extraData;

        public PlayerInLeague(string name, string facebookId, int points, string extraData)
        {
            this.name = name;
            this.facebookId = facebookId;
            this.points = points;
            this.extraData = extraData;
        }
    }

    public class StandingsQueryResponse
    {
        public bool couldFetchFromServer;
        public bool playerIsMemberOfLeague;
        public LeagueEntry[] standings;
        public bool IsConfirmedOver;
    }

    public class PointsUpdateResponse
    {
        public bool couldReachServer;
        public bool playerNotInLeague;
        public int playersActualPoints;
    }

    /// <summary>
    /// Leagues kept in memory: joining puts this player in the league, standings list only this
    /// player, point updates change this player's row.
    /// </summary>
    public class LeagueService
    {
        private readonly SbsAuthentication _authentication;
        private readonly Dictionary<string, LeagueEntry> _joined = new Dictionary<string, LeagueEntry>();

        public LeagueService(ISbsNetworking networking, SbsAuthentication authentication)
        {
            _authentication = authentication;
        }

        public IEnumerator<StandingsQueryResponse> RegisterToLeague(string leagueId, PlayerInLeague player)
        {
            var entry = new LeagueEntry
            {
                sbs_user_id = _authentication.GetUserContext().user_id,
                name = player.name,
                points = player.points,
                user_data = new LeagueUserData { FBID = player.facebookId }
            };
            _joined[leagueId] = entry;
            yield return Standings(leagueId);
        }

        public IEnumerator<StandingsQueryResponse> GetLeagueStandings(string leagueId)
        {
            yield return Standings(leagueId);
        }

        public IEnumerator<PointsUpdateResponse> UpdatePoints(string leagueId, int points, int previousPoints)
        {
            LeagueEntry entry;
            bool member = _joined.TryGetValue(leagueId, out entry);
            if (member)
            {
                entry.points = points;
            }
            yield return new PointsUpdateResponse
            {
                couldReachServer = true,
                playerNotInLeague = !member,
                playersActualPoints = member ? entry.points : previousPoints
            };
        }

        private StandingsQueryResponse Standings(string leagueId)
        {
            LeagueEntry entry;
            bool member = _joined.TryGetValue(leagueId, out entry);
            return new StandingsQueryResponse
            {
                couldFetchFromServer = true,
                playerIsMemberOfLeague = member,
                standings = member
                    ? new[] { new LeagueEntry { sbs_user_id = entry.sbs_user_id, name = entry.name, points = entry.points, user_data = entry.user_data } }
                    : new LeagueEntry[0],
                IsConfirmedOver = false
            };
        }
    }
}

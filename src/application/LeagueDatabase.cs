/*
 * Keeps an in-memory cache of league state keyed by league id and answers queries about it:
 * validity, membership, staleness, points status, end state and standings. AccessLeagueInfo is the
 * single entry point. It creates and stores an empty LeagueInfo on first lookup, so every query
 * and every write made through the returned reference act on the same stored instance. Standings
 * queries return nothing, zero or an empty list unless the entry is valid and has a standings
 * array.
 */
using System;
using System.Collections.Generic;
using Alsanor.Leagues;

namespace fenlevio.application
{
    public class LeagueDatabase : ILeagueDatabase, ILeagueDatabaseReadonly
    {
        /// <summary>
        /// Ordinal comparison, so league ids that differ only in case or culture-specific form are
        /// separate entries.
        /// </summary>
        private readonly Dictionary<string, LeagueInfo> _leagues = new Dictionary<string, LeagueInfo>(StringComparer.Ordinal);

        public bool HasValidLeagueData(string leagueId)
        {
            LeagueInfo entry = AccessLeagueInfo(leagueId);
            return entry.isValid;
        }

        public bool IsMemberOfLeague(string leagueId)
        {
            LeagueInfo entry = AccessLeagueInfo(leagueId);
            return entry.isValid && entry.isRegistered;
        }

        /// <summary>
        /// True unless the entry is valid and was refreshed within 60 seconds either side of now.
        /// For example, refreshTime 10:00:00 and now 10:00:45 gives 45 s, so no refresh is needed.
        /// Now 10:01:30 gives 90 s, so a refresh is needed. Math.Abs means a refreshTime more than
        /// 60 s in the future also counts as stale.
        /// </summary>
        public bool IsRefreshRequired(string leagueId, DateTime now)
        {
            LeagueInfo entry = AccessLeagueInfo(leagueId);
            return !(entry.isValid && Math.Abs((now - entry.refreshTime).TotalSeconds) <= 60d);
        }

        public bool HasUpdatedPoints(string leagueId)
        {
            LeagueInfo entry = AccessLeagueInfo(leagueId);
            return entry.hasUpdatedPoints;
        }

        public bool IsLeagueOver(string leagueId)
        {
            LeagueInfo entry = AccessLeagueInfo(leagueId);
            return entry.isOver;
        }

        public LeagueEntry GetUser(string leagueId, string playerUserId)
        {
            LeagueEntry playerEntry = null;

            LeagueInfo entry = AccessLeagueInfo(leagueId);
            if (entry.isValid && entry.standings != null)
            {
                // The loop scans the whole array rather than stopping at the first match, so if an
                // id appears twice the later entry is returned.
                for (int i = 0; i < entry.standings.Length; ++i)
                {
                    LeagueEntry standingsEntry = entry.standings[i];
                    if (standingsEntry.sbs_user_id == playerUserId)
                    {
                        playerEntry = standingsEntry;
                    }
                }
            }

            return playerEntry;
        }

        public int GetLeagueMemberCount(string leagueId)
        {
            int members = 0;

            LeagueInfo entry = AccessLeagueInfo(leagueId);
            if (entry.isValid && entry.standings != null)
            {
                members = entry.standings.Length;
            }

            return members;
        }

        public LeagueEntry GetLeagueMember(string leagueId, int index)
        {
            LeagueEntry leagueMember = null;

            LeagueInfo entry = AccessLeagueInfo(leagueId);
            // An out-of-range index, negative or at least Length, yields null instead of throwing.
            if (entry.isValid && entry.standings != null && index < entry.standings.Length && index >= 0)
            {
                leagueMember = entry.standings[index];
            }

            return leagueMember;
        }

        public List<LeagueEntry> GetRankSortedMembers(string leagueId, string playerUserId)
        {
            List<LeagueEntry> standings = new List<LeagueEntry>();
            LeagueInfo entry = AccessLeagueInfo(leagueId);
            if (entry.isValid && entry.standings != null)
            {
                // The entries are copied into a new list, so sorting never reorders the cached
                // standings array itself.
                standings.AddRange(entry.standings);

                //Sort by points + own user has advantage
                standings.Sort((x, y) =>
                {
                    // * 10 and + 5 to give the bonus to the logged in user in case of a tie.
                    int xPoints = x.points * 10;
                    int yPoints = y.points * 10;
                    if (x.sbs_user_id == playerUserId)
                    {
                        xPoints += 5;
                    }

                    if (y.sbs_user_id == playerUserId)
                    {
                        yPoints += 5;
                    }

                    // Comparing y to x sorts in descending order. For example, x with 12 points
                    // who is the player scores 125, and y with 12 points scores 120, so x comes
                    // first. A one-point gap (10 versus 5) always outweighs the bonus.
                    return yPoints.CompareTo(xPoints);
                });
            }

            return standings;
        }

        public LeagueInfo AccessLeagueInfo(string leagueId)
        {
            LeagueInfo entry;
            // A null leagueId makes TryGetValue throw ArgumentNullException. Unknown ids are
            // inserted, so even read-only queries grow the dictionary.
            if (!_leagues.TryGetValue(leagueId, out entry))
            {
                entry = new LeagueInfo();
                _leagues[leagueId] = entry;
            }

            return entry;
        }
    }
}

/*
 * Plain data holder for a league's validity, refresh time, registration, standings and status
 * flags.
 */
using System;

namespace fenlevio.application
{
    public class LeagueInfo
    {
        public bool isValid;
        public DateTime refreshTime;
        public bool isRegistered;
        public Alsanor.Leagues.LeagueEntry[] standings;
        public bool hasUpdatedPoints;
        public bool isOver;
    }
}

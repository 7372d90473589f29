/*
 * Declares an injectable league service that registers a user with a name and points, refreshes a
 * league, and updates points given the previous value. It exposes a busy flag and the read-only
 * league database.
 */
using fenlevio.foundation;

namespace fenlevio.application
{
    public interface ILeagueService : IInjectable
    {
        bool IsBusy();
        void RegisterToLeague(string leagueId, string userName, int points);
        void Refresh(string leagueId);
        void UpdatePoints(string leagueId, int points, int previousPoints);
        ILeagueDatabaseReadonly LeagueDatabase { get; }
    }
}

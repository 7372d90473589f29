/*
 * Runs the league network requests as Unity coroutines and writes their outcomes into a private
 * LeagueDatabase, which callers read through the read-only LeagueDatabase property. Each public
 * request first checks that SBS is initialized and authenticated. If it is not, the method marks
 * the league's cached entry invalid instead of starting a request. Each routine increments a
 * shared request counter before its request and decrements it once the request's callback has run,
 * so IsBusy reports whether any request is still in flight. The remote league service is only
 * created in Start, so requests depend on Start having run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Alsanor.Coroutines;
using Alsanor.Leagues;
using Alsanor.Services;
using ILeagueDatabase = fenlevio.application.ILeagueDatabase;

namespace fenlevio.application
{
    public class LeagueService : MonoBehaviour, ILeagueService, IInjectable
    {
        [Inject] protected IFacebookService _facebookService;
        [Inject] protected IDateTimeService _dateTimeService;

        private Alsanor.Leagues.LeagueService _sbsLeagueService;
        /// <summary>
        /// Number of routines currently awaiting a response. It is incremented at the start and
        /// decremented at the end of each routine.
        /// </summary>
        private int _requestCounter = 0;
        private readonly ILeagueDatabase leagueDatabase = new LeagueDatabase();

        protected void Start()
        {
            _sbsLeagueService = new Alsanor.Leagues.LeagueService(SBS.Networking, SBS.Authentication);
        }

        public bool IsBusy()
        {
            return _requestCounter > 0;
        }

        public void RegisterToLeague(string leagueId, string userName, int points)
        {
            if (SBS.IsInitialized && SBS.Authentication.IsAuthenticated())
            {
                StartCoroutine(RegisterToLeagueRoutine(leagueId, userName, points));
            }
            else
            {
                SBDebug.LogWarning("Unable to register to league:", "SBS is not initialized and authenticated.");
                // Marking the entry invalid makes HasValidLeagueData return false and
                // IsRefreshRequired return true for this league.
                leagueDatabase.AccessLeagueInfo(leagueId).isValid = false;
            }

        }

        public void Refresh(string leagueId)
        {
            if (SBS.IsInitialized && SBS.Authentication.IsAuthenticated())
            {
                StartCoroutine(RefreshRoutine(leagueId));
            }
            else
            {
                SBDebug.LogWarning("Unable to refresh league:", "SBS is not initialized and authenticated.");
                leagueDatabase.AccessLeagueInfo(leagueId).isValid = false;
            }
        }

        public void UpdatePoints(string leagueId, int points, int previousPoints)
        {
            if (SBS.IsInitialized && SBS.Authentication.IsAuthenticated())
            {
                StartCoroutine(UpdatePointsRoutine(leagueId, points, previousPoints));
            }
            else
            {
                SBDebug.LogWarning("Unable to update league points:", "SBS is not initialized and authenticated.");
                leagueDatabase.AccessLeagueInfo(leagueId).isValid = false;
            }
        }

        public ILeagueDatabaseReadonly LeagueDatabase
        {
            get { return leagueDatabase; }
        }

        private IEnumerator RegisterToLeagueRoutine(string leagueId, string userName, int points)
        {
            _requestCounter++;
            // A player who is not logged in to Facebook is registered with a null Facebook id.
            string facebookUserId = _facebookService.LoginState != LoginState.LoggedIn
                ? null
                : _facebookService.UserId;
            PlayerInLeague player = new PlayerInLeague(userName, facebookUserId, points, string.Empty);

            IEnumerator<StandingsQueryResponse> registerToLeague = _sbsLeagueService.RegisterToLeague(leagueId, player);
            yield return Coroutines.ContinueWith(registerToLeague, (result) =>
                {
                    // Passes true as isRegistrationResult, so HandleStandingsResult does not store
                    // this response. It marks the entry invalid, which forces the next
                    // IsRefreshRequired check to report a refresh.
                    HandleStandingsResult(leagueId, result, true);
                });

            _requestCounter--;
        }

        private IEnumerator RefreshRoutine(string leagueId)
        {
            _requestCounter++;
            IEnumerator<StandingsQueryResponse> getLeagueStandings = _sbsLeagueService.GetLeagueStandings(leagueId);
            yield return Coroutines.ContinueWith(getLeagueStandings, (result) =>
                {
                    HandleStandingsResult(leagueId, result, false);
                });

            _requestCounter--;
        }

        private IEnumerator UpdatePointsRoutine(string leagueId, int points, int previousPoints)
        {
            _requestCounter++;
            IEnumerator<PointsUpdateResponse> updatePoints = _sbsLeagueService.UpdatePoints(leagueId, points, previousPoints);
            yield return Coroutines.ContinueWith(updatePoints, (result) =>
            {
                LeagueInfo entry = leagueDatabase.AccessLeagueInfo(leagueId);
                // A null response leaves the cached entry unchanged.
                if (result != null)
                {
                    entry.isRegistered = !result.playerNotInLeague;
                    entry.hasUpdatedPoints = result.couldReachServer;

                    // Updates the points of the current user's cached standings entry in place. If
                    // the standings are missing, invalid or lack this user, GetUser returns null
                    // and nothing is changed.
                    LeagueEntry user = leagueDatabase.GetUser(leagueId, SBS.Authentication.GetUserContext().user_id);
                    if (user != null)
                    {
                        user.points = result.playersActualPoints;
                    }
                }
            });

            _requestCounter--;
        }

        private void HandleStandingsResult(string leagueId, StandingsQueryResponse result, bool isRegistrationResult)
        {
            LeagueInfo entry = leagueDatabase.AccessLeagueInfo(leagueId);
            // Only refresh responses are stored. Null responses and registration responses fall
            // through to marking the entry invalid.
            if (result != null && !isRegistrationResult)
            {
                entry.isValid = result.couldFetchFromServer;

                // Save new refresh time.
                entry.refreshTime = _dateTimeService.Now(DateTimeType.Utc);
                entry.isRegistered = result.playerIsMemberOfLeague;
                // Stores the response's array by reference. Later point updates through GetUser
                // modify the entries of this same array.
                entry.standings = result.standings;
                entry.isOver = result.IsConfirmedOver;
            }
            else
            {
                entry.isValid = false;
            }
        }
    }
}

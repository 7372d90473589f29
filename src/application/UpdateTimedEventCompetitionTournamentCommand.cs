/*
 * Synchronizes a competition timed event with the league service in a retrying coroutine. It
 * pushes local points when they differ from the last synced amount, refreshes the league when the
 * database asks for it, and registers the player who has committed but is not yet a member. Each
 * service call is followed by a wait that holds the coroutine while the service reports busy, so
 * results are read only after the request settles. While the event has expired on server time but
 * the league is not yet over, the loop waits and retries with a growing delay. Callers poll
 * IsRunning and WasSuccessful for the outcome.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Alsanor.Leagues;
using Alsanor.Services;
using static Alsanor.Services.SBS;
using fenlevio.foundation;

namespace fenlevio.application
{
	public class UpdateTimedEventCompetitionTournamentCommand : BaseAsyncCommand
	{
		/// <summary>
		/// Unity checks keepWaiting every frame, so a coroutine yielding this instruction stays
		/// suspended for as long as the league service reports IsBusy.
		/// </summary>
		private class WaitForLeagueServiceInstruction : CustomYieldInstruction
		{
			private readonly ILeagueService _leagueService;

			public WaitForLeagueServiceInstruction(ILeagueService leagueService)
			{
				_leagueService = leagueService;
			}

			public override bool keepWaiting
			{
				get { return _leagueService.IsBusy();}
			}
		}

		[Inject]
		protected ILeagueService _leagueService;

		[Inject]
		protected UserDataModel _userDataModel;

		[Inject]
		protected IDateTimeService _dateTimeService;

		/// <summary>
		/// Set to true only when a run ends as a league member; nothing in this class sets it back
		/// to false.
		/// </summary>
		private bool _wasSuccessful;
		/// <summary>
		/// True from the start of Run until the retry loop exits.
		/// </summary>
		private bool _isRunning;

		public Coroutine ExecuteAsync(CompetitionTimedEvent timedEvent)
		{
			return _coroutineRunner.StartRoutine(Run(timedEvent));
		}

		public bool IsRunning()
		{
			return _isRunning;
		}

		public bool WasSuccessful()
		{
			return _wasSuccessful;
		}

		private IEnumerator Run(CompetitionTimedEvent timedEvent)
		{
			_isRunning = true;
			WaitForLeagueServiceInstruction waitForLeagueService = new WaitForLeagueServiceInstruction(_leagueService);

			/*queue point refresh / update yield WaitForLeagueServiceInstruction */
			string leagueId = timedEvent.id;
			bool isSuccesss = false;
			bool isRetryRequired = true;
			float retryDuration = 1f;
			var retryWaitInstruction = new ReusableWaitForSecondsRealtime(retryDuration);
			while (isRetryRequired)
			{
				// Each pass starts by assuming no retry and no success, so only the last pass
				// decides the outcome.
				isRetryRequired = false;
				isSuccesss = false;

				yield return waitForLeagueService;

				int lastSyncedPoints = timedEvent.progress.GetCompetitionProgress().GetLastSyncedCompetitionResourceAmount();
				int currentPoints = timedEvent.progress.GetCompetitionProgress().GetCompetitionResourceAmount();
				// The points update is sent only when current and last synced amounts differ, and
				// local progress is updated only if the database then reports updated points.
				if (lastSyncedPoints != currentPoints)
				{
					_leagueService.UpdatePoints(timedEvent.id, currentPoints, lastSyncedPoints);
					yield return waitForLeagueService;
					if (_leagueService.LeagueDatabase.HasUpdatedPoints(leagueId))
					{
						UpdateProgressFromLeague(timedEvent);
					}
				}

				/* queue point refresh / update yield WaitForLeagueServiceInstruction */
				/* get ILeagueDatabase / LeagueDatabase.IsRefreshRequired(leagueId) / if true league.Refresh(string leagueId) */
				if (_leagueService.LeagueDatabase.IsRefreshRequired(leagueId, _dateTimeService.Now(DateTimeType.Utc)))
				{
					// Refresh is requested only when the database says one is due at the current
					// UTC time; the wait that follows covers this and the earlier calls.
					_leagueService.Refresh(leagueId);
				}

				yield return waitForLeagueService;
				/* Your league is all np-to-date. Validate our progress and claim rewards if needed.*/
				/* get ILeagueDatabase / LeagueDatabase.IsMemberOfLeague(leagueId) */
				if (_leagueService.LeagueDatabase.IsMemberOfLeague(leagueId))
				{
					isSuccesss = true;
				}
				else if(_leagueService.LeagueDatabase.HasValidLeagueData(leagueId) &&
				        timedEvent.IsCommittedToEnterTournament())
				{
					// Registration happens only with valid league data and a committed player; the
					// refresh after it lets the membership check see the new state.
					_commandFactory.Get<RegisterToCompetitionLeagueCommand>().Execute(timedEvent);
					
					yield return waitForLeagueService;
					_leagueService.Refresh(leagueId);

					yield return waitForLeagueService;
					if (_leagueService.LeagueDatabase.IsMemberOfLeague(leagueId))
					{
						isSuccesss = true;
					}
				}
				
				/* check gameAvailable Time / LeagueData.endDate else LeagueData.endDateServer 
				 * Backend might need a few seconds before the claim call is successful.
				 *  Retry until LeagueDatabase.IsLeagueOver(leagueId) is true */
				if (_leagueService.LeagueDatabase.HasValidLeagueData(leagueId) &&
				    timedEvent.IsExpired(_dateTimeService.Now(DateTimeType.Server)) && 
				    !_leagueService.LeagueDatabase.IsLeagueOver(leagueId))
				{
					// The delay starts at 1 second and doubles after each wait while still below
					// 10, so waits run 1, 2, 4, 8, 16, 16 and so on seconds.
					yield return retryWaitInstruction;
					if (retryDuration < 10f)
					{
						retryDuration *= 2f;
					}
					retryWaitInstruction.SetDuration(retryDuration);
					
					isRetryRequired = true;
				}
			}
			// On success, progress is applied from the league once more and the success flag is
			// set, only after the loop stops retrying.
			if (isSuccesss)
			{
				UpdateProgressFromLeague(timedEvent);
				_wasSuccessful = true;
			}
			_isRunning = false;
		}

		/// <summary>
		/// Copies the current user's league entry into local progress and marks it synced. The
		/// claim-allowed transaction is written only while the league is not over. The rank change
		/// command runs even when no entry is found for the user.
		/// </summary>
		private void UpdateProgressFromLeague(CompetitionTimedEvent timedEvent)
		{
			string leagueId = timedEvent.id;
			LeagueEntry user = _leagueService.LeagueDatabase.GetUser(leagueId, Authentication.GetUserContext().user_id);
			if (user != null)
			{
				_userDataModel.ModifyProgress(new UpdateTimedEventCompetitionProgressFromLeagueEntryTransaction(timedEvent, user));
				_userDataModel.ModifyProgress(new MarkTimedEventCompetitionProgressSyncedTransaction(timedEvent));

				if (!_leagueService.LeagueDatabase.IsLeagueOver(leagueId))
				{
					_userDataModel.ModifyProgress(new AllowToClaimTimedEventCompetitionTournamentReward(timedEvent));
				}
			}

			_commandFactory.Get<HandleCompetitionRankChangeCommand>().Execute(timedEvent);
		}
	}
}

/*
 * Runs the flow that opens a competition timed event's tournament. It refreshes league data behind
 * a cancellable connecting dialog. Depending on the outcome, it then shows the tournament
 * standings, the end-of-tournament result, an expired notice or a no-connection dialog. Run is a
 * coroutine that loops while a dialog asks for another update, and once the loop ends it starts
 * the level flow if the user chose to play. The connecting dialog runs as its own coroutine and
 * shares _activeConnectingDialogRoot and _wasCancelled with Run, which is how a cancel stops Run
 * waiting for the update. GetListConfiguration builds the ranked list and overtake count used by
 * both the standings and the result path.
 */
using System.Collections.Generic;
using System.Collections;
using fenlevio.city;
using fenlevio.foundation;
using Alsanor.Leagues;
using Alsanor.Services;
using static Alsanor.Services.SBS;
using UnityEngine;

namespace fenlevio.application
{
	public class ShowTimedEventCompetitionTournamentCommand : BaseAsyncCommand
	{
		[Inject] protected ILeagueService _leagueService;
		[Inject] protected UserDataModel _userDataModel;
		[Inject] protected IDateTimeService _dateTimeService;
		[Inject] protected IFacebookService _facebookService;


		/// <summary>
		/// Set by the connecting dialog's configure callback and cleared when the user cancels it;
		/// Run waits for it before starting the update, and EndConnectingDialogRoutine dismisses
		/// it.
		/// </summary>
		private TimedEventCompetitionConnectingDialogRoot _activeConnectingDialogRoot;
		/// <summary>
		/// Set by ConnectingDialogRoutine on cancel; reset at the top of the update loop so an
		/// earlier cancel doesn't end a later wait early.
		/// </summary>
		private bool _wasCancelled;


		/// <summary>
		/// Returns the Unity coroutine so a caller can yield on it until the whole flow, including
		/// any level started at the end, has finished.
		/// </summary>
		public Coroutine ExecuteAsync(CompetitionTimedEvent timedEvent)
		{
			return StartCoroutine(Run(timedEvent));
		}

		private IEnumerator Run(CompetitionTimedEvent timedEvent)
		{
			// Starts true so at least one update attempt is made; the retry, expired-Ok and
			// timed-out cases set it again.
			var isUpdateRequested = true;
			var isNextLevelRequested = false;

			while (isUpdateRequested)
			{
				isUpdateRequested = false;
				_wasCancelled = false;


				// Try to update the league with the most recent tournament data.
				var command = _commandFactory.Get<UpdateTimedEventCompetitionTournamentCommand>();
				var connectingUiRoutine = StartConnectingDialogRoutine();
				// The update is started only once a connecting dialog root is stored, so
				// EndConnectingDialogRoutine has a dialog to dismiss.
				while (_activeConnectingDialogRoot == null) { yield return null; }
				command.ExecuteAsync(timedEvent);

				// A cancel stops the wait even if the update is still running; WasSuccessful is
				// then read as it stands at that moment.
				while (command.IsRunning() && !_wasCancelled)
				{
					yield return null;
				}

				var wasSuccessful = command.WasSuccessful();
				command = null; // Free Memory

				EndConnectingDialogRoutine();
				// Waits for the connecting dialog coroutine to finish before any further dialog is
				// shown.
				yield return connectingUiRoutine;



				// Load/update tournament/player profile pictures with fbids provided by league.
				_commandFactory.Get<LoadCompetitorsFacebookProfilePicturesCommand>().ExecuteAsync(timedEvent.id);



				// Process success/failure of update.
				if (wasSuccessful)
				{
					var leagueId = timedEvent.id;

					// Check whether we are in the post-tournament phase.
					if (_leagueService.LeagueDatabase.IsLeagueOver(leagueId))
					{
						if (timedEvent.HasUnclaimedRewards())
						{
							var listConfiguration = GetListConfiguration(timedEvent);
							// A user missing from the league data has no rank, so no result is shown.
							if (listConfiguration.playerIndex < 0)
							{
								// yield break ends the whole coroutine, so neither another update
								// nor the level flow is started.
								yield break;
							}

							// Rank is one-based. Example: a player with 120 at index 2 between 150
							// and 100 gets rank 3, an upper diff of 30 and a lower diff of 20. At
							// index 0 there is no upper opponent and its diff is 0.
							var rank = listConfiguration.playerIndex + 1;
							var player = listConfiguration.listItems[listConfiguration.playerIndex];
							var upperOpponent = listConfiguration.playerIndex <= 0 ? null : listConfiguration.listItems[listConfiguration.playerIndex - 1];
							var lowerOpponent = listConfiguration.playerIndex >= listConfiguration.listItems.Count - 1 ? null : listConfiguration.listItems[listConfiguration.playerIndex + 1];
							var upperOpponentScoreDiff = upperOpponent == null ? 0 : Mathf.Abs(upperOpponent.competitionResourceAmount - player.competitionResourceAmount);
							var lowerOpponentScoreDiff = lowerOpponent == null ? 0 : Mathf.Abs(lowerOpponent.competitionResourceAmount - player.competitionResourceAmount);

							yield return _commandFactory.Get<ShowTimedEventCompetitionResultCommand>().ExecuteAsync(
								timedEvent,
								rank,
								player.competitionResourceAmount,
								upperOpponentScoreDiff,
								lowerOpponentScoreDiff
							);
						}
						else
						{
							// With the league over and nothing to claim, the event is recorded as
							// expired and the loop ends without a dialog.
							_userDataModel.ModifyProgress(new MarkTimedEventAsExpiredTransaction(timedEvent.id));
						}
					}
					// Else: We are in the tournament phase, display the tournament.
					else
					{
						// Configure the dialog.
						var tournamentDialogCommand = _commandFactory.Get<ShowModalDialogCommand<TimedEventCompetitionTournamentDialogRoot, TimedEventCompetitionTournamentDialogRoot.UserAction>>();
						var listConfiguration = GetListConfiguration(timedEvent);
						// This must come after GetListConfiguration, which reads the old last-seen
						// amount to count overtaken members. Updating first would make that count
						// zero.
						_userDataModel.ModifyProgress(new UpdateTimedEventCompetitionLastSeenResourceTransaction(timedEvent));

                        


						// Configure dialog root.
						var configureDialog = new System.Action<TimedEventCompetitionTournamentDialogRoot>(root => root.Configure(listConfiguration));
						// Show the dialog.
						yield return tournamentDialogCommand.ExecuteAsync(configureDialog);



						// User tapped on "Continue" > Show next level
						if (tournamentDialogCommand.UserAction == fenlevio.city.TimedEventCompetitionTournamentDialogRoot.UserAction.Play)
						{
							// The level is shown only after the loop exits, since
							// isUpdateRequested stays false here.
							isNextLevelRequested = true;
						}
						// Tournament Timer ran out > Update Tournament again.
						else if (tournamentDialogCommand.UserAction == fenlevio.city.TimedEventCompetitionTournamentDialogRoot.UserAction.TimedOut)
						{
							// Any other user action leaves both flags false, so the flow ends.
							isUpdateRequested = true;
						}
					}
				}
				else
				{
					// Tournament expired, show an expired dialog.
					if (timedEvent.IsExpired(_dateTimeService.Now(DateTimeType.Server)))
					{
						var expiredDialogCommand = _commandFactory.Get<ShowModalDialogCommand<TimedEventCompetitionExpiredNoConnectionDialogRoot>>();
						yield return expiredDialogCommand.ExecuteAsync(root => root.Configure(timedEvent));

						// The cast compares the dialog's action with DefaultModalUserAction.Ok by
						// numeric value.
						if ((int)expiredDialogCommand.UserAction == (int)DefaultModalUserAction.Ok)
						{
							isUpdateRequested = true;
						}
					}
					// Update failed, show an error dialog.
					else
					{
						var errorDialogCommand = _commandFactory.Get<ShowModalDialogCommand<TimedEventCompetitionNoConnectionDialogRoot, TimedEventCompetitionNoConnectionDialogRoot.UserAction>>();
						var competitionProgress = timedEvent.progress.GetCompetitionProgress();
						// Both amounts are read before the last-seen transaction below, so the
						// dialog can show the change since the amount was last seen.
						var previousResourceAmount = competitionProgress.GetLastSeenCompetitionResourceAmount();
						var currentResourceAmount = competitionProgress.GetCompetitionResourceAmount();

						_userDataModel.ModifyProgress(new UpdateTimedEventCompetitionLastSeenResourceTransaction(timedEvent));

						yield return errorDialogCommand.ExecuteAsync(root => root.Configure(timedEvent, previousResourceAmount, currentResourceAmount));

						// User tapped on "Retry".
						if (errorDialogCommand.UserAction == TimedEventCompetitionNoConnectionDialogRoot.UserAction.Retry)
						{
							isUpdateRequested = true;
						}
						// User tapped on "Play".
						else if (errorDialogCommand.UserAction == TimedEventCompetitionNoConnectionDialogRoot.UserAction.Play)
						{
							isNextLevelRequested = true;
						}
					}
				}
			}

			// Reached only when no dialog asked for another update.
			if (isNextLevelRequested)
			{
				yield return _commandFactory.Get<ShowLevelForCompetitionTimedEventCommand>().ExecuteAsync(timedEvent);
			}
		}



		private TimedEventCompetitionTournamentDialogRoot.Configuration GetListConfiguration(CompetitionTimedEvent timedEvent)
		{
			var leagueId = timedEvent.id;
            // Null when the user isn't in the league. In that case the error is logged, no list
            // item is marked as the player, and playerIndex becomes -1.
            LeagueEntry userLeagueMember = _leagueService.LeagueDatabase.GetUser(leagueId, Authentication.GetUserContext().user_id);
            var competitionProgress = _userDataModel.GetProgress().GetTimedEventsProgress().GetEntryForEventWithUUID(timedEvent.id).GetCompetitionProgress();

			var playerIndex = 0;
			var overtakingIndex = 0;

            if (userLeagueMember == null){
                SBDebug.LogError("Invalid league data", string.Format("Could not find current user ({0}) in league ({1})", Alsanor.Services.SBS.Authentication.GetUserContext().user_id, leagueId));
            }

            List<LeagueEntry> localLeaders = _leagueService.LeagueDatabase.GetRankSortedMembers(leagueId, Authentication.GetUserContext().user_id);

			var listItems = localLeaders.ConvertAll(leagueMember => {
				var isPlayer = userLeagueMember != null && leagueMember.sbs_user_id == userLeagueMember.sbs_user_id;
                var fbUserId = leagueMember.user_data.FBID;
                // The player without a Facebook id is shown under the localized "me" name; every
                // other entry keeps its league name.
                var name = isPlayer && string.IsNullOrEmpty(fbUserId) ? L.Format(LocaKeys.FACEBOOK_hsl_name_me) : leagueMember.name;

				var configurationListItem = new TimedEventCompetitionTournamentDialogRoot.Configuration.ListItemData();
                configurationListItem.competitionResourceAmount = leagueMember.points;
				configurationListItem.name = name;
				configurationListItem.isPlayer = isPlayer;
                configurationListItem.userId = leagueMember.sbs_user_id;
				configurationListItem.fbUserId = fbUserId;

				return configurationListItem;
			});


			playerIndex = listItems.FindIndex(item => item.isPlayer);

            // The overtaking index is the last member before the first one scoring below the old
            // last-seen amount. Example: amounts 300, 200, 150, 90 with the player now at 200
            // (index 1) and last seen 120. The first amount below 120 is at index 3, so the
            // overtaking index is 2 and the delta is 1.
            if (competitionProgress.GetCompetitionResourceAmount() > competitionProgress.GetLastSeenCompetitionResourceAmount())
            {
                overtakingIndex = listItems.FindIndex(item => item.competitionResourceAmount  < competitionProgress.GetLastSeenCompetitionResourceAmount()) - 1;
				if (overtakingIndex < 0)
				{
					// A FindIndex result of -1 (no member below the last-seen amount) or 0 both
					// give a negative index, which is taken as the end of the list.
					overtakingIndex = listItems.Count - 1;
				}
			}
			else
			{
				overtakingIndex = playerIndex;
			}

			// Clamped so the overtaking delta is never negative.
			var overtakingDelta = Mathf.Max(0, overtakingIndex - playerIndex);

			return new TimedEventCompetitionTournamentDialogRoot.Configuration
			{
                timedEvent = timedEvent,
				listItems = listItems,
				overtakingDelta = overtakingDelta,
				playerIndex = playerIndex,
                playerCompetitionResourceAmount = competitionProgress.GetCompetitionResourceAmount()
			};
		}

		private Coroutine StartConnectingDialogRoutine()
		{
			return StartCoroutine(ConnectingDialogRoutine());
		}

		private void EndConnectingDialogRoutine()
		{
			if (_activeConnectingDialogRoot)
			{
				_activeConnectingDialogRoot.Dismiss(DefaultModalUserAction.Ok);
			}
		}

		private IEnumerator ConnectingDialogRoutine()
		{
			var command = _commandFactory.Get<ShowModalDialogCommand<TimedEventCompetitionConnectingDialogRoot>>();
			// The configure callback stores the root for Run; the yield returns once the dialog
			// has been dismissed.
			yield return command.ExecuteAsync(root => {
				_activeConnectingDialogRoot = root;
			});
			// Clearing the root keeps EndConnectingDialogRoutine from dismissing a closed dialog,
			// and the flag ends Run's wait for the update.
			if(command.UserAction == DefaultModalUserAction.Cancel){
				_activeConnectingDialogRoot = null;
				_wasCancelled = true;
			}
		}
	}
}

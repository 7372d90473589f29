/*
 * Routes a player through a competition timed event as a chain of modal flows.
 * ShowTimedEventCompetitionCommand picks one of three branches from the event's state: the
 * tournament view once the player is committed, a reward claim and enter-tournament dialog once
 * qualified with no pending progress, or else the qualification flow.
 * ShowTimedEventCompetitionResultCommand handles the end of the tournament. It shows the rank,
 * writes the claimed and expired marks, grants the configured rewards, sends tracking and then
 * shows a rewards dialog. Both run as coroutines on the shared runner, and each step yields on the
 * previous sub-command's coroutine so dialogs appear strictly one after another.
 */
using System.Collections;
using UnityEngine;
using fenlevio.city;
using fenlevio.foundation;

namespace fenlevio.application
{
	public class ShowTimedEventCompetitionCommand : BaseAsyncCommand
	{
		[Inject]
		protected UserDataModel _userDataModel;

		[Inject]
		protected TimedEventsContentModel _timedEventsContentModel;

		public Coroutine ExecuteAsync(CompetitionTimedEvent timedEvent)
		{
			return _coroutineRunner.StartRoutine(Run(timedEvent));
		}

		private IEnumerator Run(CompetitionTimedEvent timedEvent)
		{
			// Commitment is checked first, so a committed event goes straight to the tournament
			// view even when the qualification checks would also pass.
			if (timedEvent.IsCommittedToEnterTournament())
			{
				yield return _commandFactory.Get<ShowTimedEventCompetitionTournamentCommand>().ExecuteAsync(timedEvent);
			}
			else if (timedEvent.IsQualifiedForTournament() && !timedEvent.IsProgressPending())
			{
				// The claim is skipped when the qualification reward was already taken, so
				// reopening a qualified event leads straight to the enter dialog.
				if (!timedEvent.HasClaimedQualificationReward())
				{
					yield return _commandFactory.Get<ClaimTimedEventCompetitionQualificationRewardCommand>().ExecuteAsync(timedEvent);
				}
				yield return _commandFactory.Get<EnterTimedEventCompetitionTournamentDialogCommand>().ExecuteAsync(timedEvent);
			}
			else
			{
				// The tutorial shows only while the event is not marked started, and the mark is
				// written only after the tutorial dialog's coroutine finishes.
				if (!timedEvent.progress.IsMarkedAsStarted())
				{
					yield return _commandFactory.Get<ShowModalDialogCommand<TimedEventCompetitionHowToPlayDialogRoot>>().ExecuteAsync(delegate (TimedEventCompetitionHowToPlayDialogRoot root)
					{
						root.Configure(timedEvent, TimedEventCompetitionHowToPlayDialogRoot.Tutorial.HowToCollect);
					});
					_userDataModel.ModifyProgress(new MarkTimedEventAsStartedTransaction(timedEvent));
				}

				ShowModalDialogCommand<TimedEventCompetitionQualificationDialogRoot, TimedEventCompetitionQualificationDialogRoot.Result> qualificationDialogCommand =
					_commandFactory.Get<ShowModalDialogCommand<TimedEventCompetitionQualificationDialogRoot, TimedEventCompetitionQualificationDialogRoot.Result>>();
				// Both amounts are read before the last-seen transaction runs, so the dialog gets
				// the older value as previousAmount; e.g. last seen 40, current 65 and target 100
				// are passed as 40, 65 and 100.
				int lastSeenAmount = timedEvent.progress.GetCompetitionProgress().GetLastSeenCompetitionResourceAmount();
				int currentAmount = timedEvent.progress.GetCompetitionProgress().GetCompetitionResourceAmount();
				int targetAmount = timedEvent.config.competitionConfig.qualificationResourceAmount;
				_userDataModel.ModifyProgress(new UpdateTimedEventCompetitionLastSeenResourceTransaction(timedEvent));

				yield return qualificationDialogCommand.ExecuteAsync(delegate (TimedEventCompetitionQualificationDialogRoot root)
				{
					root.Configure(new TimedEventCompetitionQualificationDialogRoot.Config
					{
						timedEvent = timedEvent,
						previousAmount = lastSeenAmount,
						currentAmount = currentAmount,
						targetAmount = targetAmount,
						isQualified = timedEvent.IsQualifiedForTournament(),
						generalDescriptionConfig = _timedEventsContentModel.GetGeneralCompetitionContent()
					});
				});

				// UserAction is read from the same command instance after its coroutine ends.
				// ReachedGoal with an unclaimed reward leads to a claim and then the enter dialog,
				// and Play opens a level. Any other result ends the flow, as does ReachedGoal when
				// the reward is already claimed.
				if (qualificationDialogCommand.UserAction == TimedEventCompetitionQualificationDialogRoot.Result.ReachedGoal &&
				    !timedEvent.HasClaimedQualificationReward())
				{
					yield return _commandFactory.Get<ClaimTimedEventCompetitionQualificationRewardCommand>().ExecuteAsync(timedEvent);
					yield return _commandFactory.Get<EnterTimedEventCompetitionTournamentDialogCommand>().ExecuteAsync(timedEvent);
				}
				else if (qualificationDialogCommand.UserAction == TimedEventCompetitionQualificationDialogRoot.Result.Play)
				{
					yield return _commandFactory.Get<ShowLevelForCompetitionTimedEventCommand>().ExecuteAsync(timedEvent);
				}
			}
		}
	}

	public class ShowTimedEventCompetitionResultCommand : BaseAsyncCommand
	{
		[Inject]
		protected UserDataModel _userDataModel;

		public Coroutine ExecuteAsync(
			CompetitionTimedEvent timedEvent,
			int rank,
			int playerScore,
			int upperOpponentScoreDiff,
			int lowerOpponentScoreDiff)
		{
			return _coroutineRunner.StartRoutine(Run(timedEvent, rank, playerScore, upperOpponentScoreDiff, lowerOpponentScoreDiff));
		}

		private IEnumerator Run(
			CompetitionTimedEvent timedEvent,
			int rank,
			int playerScore,
			int upperOpponentScoreDiff,
			int lowerOpponentScoreDiff)
		{
			// The whole flow runs only when HasUnclaimedRewards is true; otherwise the coroutine
			// ends at once.
			if (timedEvent.HasUnclaimedRewards())
			{
				// Rewards for the rank are looked up before the dialog. A null result still lets
				// the marks and tracking run but skips granting and the rewards dialog.
				TimedEventRewards rewardsConfig = timedEvent.GetTournamentRewards(rank);
				yield return _commandFactory.Get<ShowModalDialogCommand<TimedEventCompetitionResultDialogRoot>>().ExecuteAsync(delegate (TimedEventCompetitionResultDialogRoot root)
				{
					root.Configure(timedEvent, rank);
				});

				// Both marks are written after the rank dialog closes and before any rewards are
				// granted.
				_userDataModel.ModifyProgress(new MarkTimedEventCompetitionTournamentRewardClaimedTransaction(timedEvent));
				_userDataModel.ModifyProgress(new MarkTimedEventAsExpiredTransaction(timedEvent.id));

				System.Collections.Generic.List<RewardItemConfig> availableRewards = null;
				ClaimRewardItemTrackingData trackingDeltas = new ClaimRewardItemTrackingData();
				if (rewardsConfig != null)
				{
					availableRewards = _commandFactory.Get<CalculateAvailableRewardItemCommand>().Execute(rewardsConfig.rewards);
					// trackingDeltas is filled by ref during the claim and then passed to the
					// collect-reward tracking. When rewardsConfig is null, it stays the freshly
					// constructed instance.
					_commandFactory.Get<ClaimRewardItemCommand>().Execute(availableRewards, "timed_event", timedEvent.id, false, ref trackingDeltas);
				}

				TrackTimedEventCollectRewardCommand.CompetitionResultTrackingData competitionTrackingData =
					new TrackTimedEventCollectRewardCommand.CompetitionResultTrackingData()
					{ rank = rank, score = playerScore, upDifference = upperOpponentScoreDiff, downDifference = lowerOpponentScoreDiff};
				string prevEndDate = "0";

				_commandFactory.Get<TrackTimedEventCollectRewardCommand>().Execute(prevEndDate, trackingDeltas, timedEvent, competitionTrackingData);
				_commandFactory.Get<TrackTimedEventCompleteCommand>().Execute(timedEvent);

				if (availableRewards != null)
				{
					// The header text is passed to Configure as its own titleText argument, while
					// the config carries separate title and description texts.
					string titleText = L.Format(LocaKeys.EVENT_competition_tournament_end_reward_header);
					var config = new RewardsPanel.Config
					{
						titleText = L.Format(LocaKeys.EVENT_competition_tournament_end_reward_title),
						descriptionText = L.Format(LocaKeys.EVENT_competition_tournament_end_reward_description),
					};

					yield return _commandFactory.Get<ShowModalDialogCommand<RewardsDialogRoot>>().ExecuteAsync(delegate (RewardsDialogRoot root)
					{
						root.Configure(availableRewards, titleText, config);
					});
				}
			}
		}
	}
}

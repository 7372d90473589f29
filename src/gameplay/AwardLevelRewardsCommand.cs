/*
 * Pays out a finished level's results and records them. Execute builds one list of coin and
 * gathered-resource reward items, doubling each kind when the matching timed reward is active, and
 * claims it under a single tracking round id. It then reports daily challenge completion, tracks
 * builder income, updates competition or survival and treasure-hunt event progress, adds piggy
 * bank coins and runs churn prediction, with saving the level result as the last step.
 * SaveProgress reads the score and tier path from the injected models rather than from the
 * parameters, so those models must still hold the finished level when Execute runs.
 */
using System.Collections.Generic;
using fenlevio.city;
using fenlevio.foundation;
using fenlevio.application;

namespace fenlevio.gameplay
{
	public class AwardLevelRewardsCommand : BaseCommand
	{
		// models
	    [Inject] protected LevelModel _levelModel;
	    [Inject] protected ScoreModel _scoreModel;

	    // services
	    [Inject] protected UserDataModel _userDataModel;
	    [Inject] protected ILeagueService _leagueService;
	    [Inject] protected TimedRewardsGameplaySnapshotModel _timedRewardsGameplaySnapshotModel;
	    [Inject] protected ITrackingService _trackingService;
	    [Inject] protected ConfigService _configService;
	    [Inject] protected IDateTimeService _dateTimeService;

	    public void Execute(GameplayResultsParameters gameplayResultsParameters)
	    {
		    var rewardItems = new List<RewardItemConfig>();
			// coins (pay out coins already collected during the level)
			if (gameplayResultsParameters.oneTimeRewards != null)
			{
				// The multiplier is 2 only while a DoubleCoins timed reward is active, so 150
				// collected coins pay out 300.
				var multiplier = _timedRewardsGameplaySnapshotModel.HasActiveRewardOfType(TimedRewardType.DoubleCoins) ? 2 : 1;
				var coinsToGive = gameplayResultsParameters.oneTimeRewards.coins * multiplier;
				rewardItems.Add(new RewardItemConfig{
					type = RewardItemType.Coins.ToString(),
					amount = coinsToGive
					});
			}
			
			// resources
			for (int i = 0; i < gameplayResultsParameters.gatheredResources.Count; i++)
			{
			    var resource = gameplayResultsParameters.gatheredResources[i];
			    // The DoubleResources check is repeated for each entry, and every entry gets the
			    // same result; an amount of 12 becomes 24 when active.
			    var multiplier = _timedRewardsGameplaySnapshotModel.HasActiveRewardOfType(TimedRewardType.DoubleResources) ? 2 : 1;
			    var resourcesToGive = resource.amount * multiplier;
				// The resource type is converted to a reward item type name so resources and coins
				// can share one claim list.
				rewardItems.Add(new RewardItemConfig{
					type = RewardItemTypeHelper.FromResourceType(resource.type).ToString(),
					amount = resourcesToGive
					});
		    }

	        // This one round id is reused for the claim, the daily challenge report and the income
	        // tracking that follows.
	        var trackingRoundId = _trackingService.GetCurrentRoundId();
	        var claimRewardTrackingData = new ClaimRewardItemTrackingData();
			_commandFactory.Get<ClaimRewardItemCommand>().Execute(rewardItems, "level", trackingRoundId, false, ref claimRewardTrackingData);

	        _commandFactory.Get<city.DailyChallengeLevelCompleteCommand>().Execute(gameplayResultsParameters.startParameters.tierPath.nodePath, trackingRoundId);

	        if (gameplayResultsParameters.collectedBuilder != null)
	        {
	            // A collected builder is tracked as a single income unit; nothing is granted here.
	            _trackingService.TrackIncome("beaver", 1, 1, "level", trackingRoundId);
	        }

	        if (gameplayResultsParameters.startParameters.IsPartOfTimedEventType(TimedEventConstants.Type.Competition))
	        {
	            // The cast relies on the competition type check above and throws if the event is
	            // not a CompetitionTimedEvent.
	            var timedEvent = (CompetitionTimedEvent)gameplayResultsParameters.startParameters.timedEvent;
	            _userDataModel.ModifyProgress(new AddTimedEventCompetitionResourceTransaction(timedEvent, gameplayResultsParameters.competitionResourceAmount));
	            _trackingService.TrackIncome("competition_event_currency", gameplayResultsParameters.competitionResourceAmount, 1, "level", trackingRoundId);

	            if (timedEvent.IsCommittedToEnterTournament())
	            {
	                // The tournament update is started asynchronously and not awaited, so Execute
	                // carries on before it finishes.
	                _commandFactory.Get<UpdateTimedEventCompetitionTournamentCommand>().ExecuteAsync(timedEvent);
	            }
	            else
	            {
	                _userDataModel.ModifyProgress(new MarkTimedEventCompetitionProgressSyncedTransaction(timedEvent));
	            }
	        }
	        else if (gameplayResultsParameters.startParameters.IsPartOfTimedEventType(TimedEventConstants.Type.Survival) ||
	            gameplayResultsParameters.startParameters.IsPartOfTimedEventType(TimedEventConstants.Type.TreasureHunt))
	        {
	            // Survival and treasure hunt events share the same handling: the played event
	            // level is marked beaten.
	            _commandFactory.Get<MarkTimedEventLevelBeatenCommand>().Execute(gameplayResultsParameters.startParameters.timedEvent, gameplayResultsParameters.startParameters.timedEventLevel);
	        }

			if (gameplayResultsParameters.piggyBankRewardAmount > 0)
			{
				_userDataModel.ModifyProgress(new AddPiggyBankRewardTransaction(gameplayResultsParameters.piggyBankRewardAmount));
				_trackingService.TrackIncome("piggy_coins", gameplayResultsParameters.piggyBankRewardAmount, 1, "level", _trackingService.GetCurrentRoundId());

				// The amount is read after the add transaction, so it already includes this
				// level's coins. With min 100, max 500, a previous 450 and 60 added, 510 passes
				// both checks and both branches run.
				var piggyAmount = _userDataModel.GetProgress().GetPiggyBankProgress().GetPiggyBankAmount();
				var piggyBankConfig = _configService.GetConfig<PiggyBankConfig>();
				if (piggyAmount >= piggyBankConfig.maxRewardThreshold)
				{
					_userDataModel.ModifyProgress(new SetPiggyBankMaxThresholdTimeTransaction(_dateTimeService));
				}
				if (piggyAmount >= piggyBankConfig.minRewardThreshold)
				{
					_commandFactory.Get<TrackPiggyBankActionCommand>().Execute(TrackPiggyBankActionCommand.Action.MinReached);
				}
			}

			// Runs before SaveProgress, so it sees the results before the level's progress is
			// stored.
			_commandFactory.Get<PredictMonumentChurnCommand>().Execute(gameplayResultsParameters);
		    SaveProgress();
	    }

		private void SaveProgress()
		{
			var score = _scoreModel.score;
			
			var tierPath = _levelModel.gameplayParameters.tierPath;

			// An invalid tier path skips saving entirely, so no level progress is written.
			if (tierPath.IsValid())
			{
				NodePath levelId = tierPath.nodePath;
				int levelTier = tierPath.tier;

				// Stores the tier together with the score read from the score model under the
				// level's node path.
				LevelProgress progress = new LevelProgress(levelTier, score);

				_commandFactory.Get<SetLevelProgressCommand>().Execute(levelId, progress);
			}
		}
	}
}

/*
 * Builds one GameplayResultsParameters record at the end of a level by reading the injected models
 * in turn: score, objective, cannon, companion, scroll progress, pixie progress and statistics.
 * Completing the objective decides which extra fields get filled. Rewards, gathered resources, the
 * collected builder, the daily-challenge item and any piggy-bank amount are set only on
 * completion. Cannon counts come from the before-fireworks fields on completion and from the plain
 * shot counts otherwise. Competition events add a resource amount, and isFirstWin is derived last
 * from fields already placed on the result.
 */
using fenlevio.city;
using fenlevio.application;
using System;

namespace fenlevio.gameplay {

	public class CompileGameplayResultsCommand : fenlevio.foundation.BaseCommand {

		[Inject]
		protected GameplayNoAllocCommands _gameplayNoAllocCommands;

		[Inject]
		protected ObjectivesModel _objectivesModel;

		[Inject]
		protected CannonModel _cannonModel;

		[Inject]
		protected LevelModel _levelModel;

		[Inject]
		protected ScoreModel _scoreModel;

		[Inject]
		protected CompanionModel _companionModel;

		[Inject]
		protected GameStatisticsModel _gameStatisticsModel;

		[Inject]
		protected fenlevio.application.UserDataModel _userDataModel;

		[Inject]
		protected PowerUpsModel _powerUpsModel;

		[Inject]
		protected ILevelScrollEngine _levelScrollEngine;

		[Inject]
		protected PixiesModel _pixiesModel;

		[Inject]
		protected FeatureFlags _featureFlags;

		public fenlevio.application.GameplayResultsParameters Execute () {
			var result = new fenlevio.application.GameplayResultsParameters ();
			result.startParameters = this._levelModel.gameplayParameters;
			result.score = this._scoreModel.score;
			// Must be read before any saved progress is changed, because it compares against the
			// stored highscore.
			result.isNewHighscore = GetIsNewHighscore ();

			// Competition resource amount is used power-ups times the tier multiplier, e.g. 3
			// power-ups at multiplier 2 gives 6. The cast below relies on a Competition-typed
			// event being a CompetitionTimedEvent.
			if (result.startParameters.IsPartOfTimedEventType (TimedEventConstants.Type.Competition)) {
				TierPath currentTier = this._levelModel.gameplayParameters.tierPath;

				CompetitionTimedEvent competitionEvent = (CompetitionTimedEvent)result.startParameters.timedEvent;
				int competitionMultiplier = this._commandFactory.Get<GetCompetitionTierMultiplierCommand> ().Execute (competitionEvent, currentTier);

				result.competitionResourceAmount = this._powerUpsModel.numberOfUsedPowerUps * competitionMultiplier;
			}

			// The lookup runs whatever the outcome, so tracking always records daily-challenge
			// membership. The item itself is copied into the result only when the objective is
			// complete.
			GameplayResultsParameters.DailyChallengeItem challengeReturnItem = this._commandFactory.Get<GetIfLevelInDailyChallengeCommand> ().Execute (this._levelModel.gameplayParameters.tierPath.nodePath);
			result.resultIndependentTrackingData.isInDailyChallenge = challengeReturnItem.wasItemFound;
			result.resultIndependentTrackingData.hasBuilder = this._levelModel.gameplayParameters.builderReward != null;

			bool objectiveComplete = this._objectivesModel.IsComplete;
			result.isObjectiveComplete = objectiveComplete;
			if (objectiveComplete) {
				result.oneTimeRewards = this._levelModel.gameplayParameters.potentialOneTimeRewards;
				result.gatheredResources = this._gameplayNoAllocCommands.CalculateGatheredResourcesCommand.Execute (false);
				result.collectedBuilder = this._levelModel.gameplayParameters.builderReward;
				result.dailyChallengeItemCollected = challengeReturnItem;

				// On a win the counts are taken from before the fireworks phase, so shots spent
				// during fireworks are not reported.
				result.cannonResults.shotsFired = this._cannonModel.shotsFiredBeforeFireworks;
				result.cannonResults.shotsLeft = this._cannonModel.shotsLeftBeforeFireworks;

				// Needs both the feature flag and an existing piggy bank; otherwise
				// piggyBankRewardAmount keeps its default.
				if ( this._featureFlags.piggyBank == true && this._userDataModel.GetProgress().GetPiggyBankProgress().HasPiggyBank() == true ) {
					int piggyBankAmount = this._commandFactory.Get<GetPiggyBankTierRewardAmountCommand> ().Execute ( this._levelModel.gameplayParameters.tierPath );
					result.piggyBankRewardAmount = piggyBankAmount;
				}
			} else {
				result.cannonResults.shotsFired = this._cannonModel.shotsFired;
				result.cannonResults.shotsLeft = this._cannonModel.shotsLeft;
			}

			result.cannonResults.shotsGiven = this._cannonModel.numberOfShotsFromLevelConfig;
			result.cannonResults.extraShotsBought = this._cannonModel.extraShotsBought;

			result.objectiveResults.objectiveType = this._objectivesModel.objectiveType;
			result.objectiveResults.goal = this._objectivesModel.goal;
			result.objectiveResults.progress = this._objectivesModel.progress;

			result.companionResults.powerUpType = this._companionModel.powerUpType;

			result.percentComplete = this._levelScrollEngine.GetLevelCompletionPercent ();
			result.pixieBuildPercent = this._pixiesModel.pixieBuildPercent;

			result.gameStatistics = this._gameStatisticsModel.statistics;

			// Must stay after isObjectiveComplete and oneTimeRewards are set, because IsFirstWin
			// reads both from the result.
			result.isFirstWin = IsFirstWin (result);

			return result;
		}

		/// <summary>
		/// True only when the tier path is valid and either no stored level progress exists or the
		/// stored highscore is strictly lower. For example, a stored 1200 against a score of 1200
		/// gives false, and 1199 gives true.
		/// </summary>
		bool GetIsNewHighscore () {
			bool  value = false;

			TierPath currentTier = this._levelModel.gameplayParameters.tierPath;
			if ( currentTier.IsValid () == true ) {
				ILevelProgressReadonly levelProgress = this._userDataModel.GetProgress ().GetCurrentCityProgress ().GetLevelProgress ( currentTier.nodePath );
				if ( levelProgress == null || levelProgress.GetHighscore () < this._scoreModel.score ) {
					value = true;
				}
			}

			return value;
		}

		/// <summary>
		/// oneTimeRewards is non-null only when the objective was completed and the level offered
		/// potential one-time rewards, so a repeat win without such rewards does not count.
		/// </summary>
		bool IsFirstWin ( GameplayResultsParameters results ) {
			return results.isObjectiveComplete && results.startParameters.tierPath.tier == 1 && results.oneTimeRewards != null;
		} 

	}

}

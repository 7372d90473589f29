/*
 * Updates coffee rush progress after a gameplay round, but only when the coffeeRush feature flag
 * is on. A round counts only while a rush is active, for a level that is not mastered and not from
 * the separate timed event map. A completed objective increments the beaten-level count and may
 * track a tier 2 or tier 3 unlock. A failed one runs LoseCoffeeRushAtRiskCommand instead.
 */
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
	public class ApplyGameplayResultToCoffeeRushCommand : BaseCommand
	{
		[Inject] protected FeatureFlags _featureFlags;
		[Inject] protected UserDataModel _userDataModel;
		[Inject] protected ConfigService _configService;

		public void Execute(GameplayResultsParameters gameplayResultsParameters)
		{
			if (_featureFlags.coffeeRush == false)
				return;

			var userProgress = _userDataModel.GetProgress();
			var coffeeRushProgress = userProgress.GetCoffeeRushProgress();
			var hasCoffeeRush = CoffeeRushQueries.HasCoffeeRush(coffeeRushProgress);
			var gameplayParameters = gameplayResultsParameters.startParameters;
			// Mastered levels neither advance the rush nor put it at risk.
			var wasNewLevelFinished = gameplayParameters.isMasteredLevel == false;
			var eventMapWasNotUsed = gameplayParameters.IsLevelFromSeperateTimedEventMap() == false;
			var shouldEvalauteResults = hasCoffeeRush && eventMapWasNotUsed && wasNewLevelFinished;
			if (shouldEvalauteResults)
			{
				var levelWasCompleted = gameplayResultsParameters.isObjectiveComplete;
				if (levelWasCompleted)
				{
					_userDataModel.ModifyProgress(new IncrementCoffeeRushBeatenLevelsTransaction());

					var coffeeRushConfig = _configService.GetConfig<CoffeeRushConfig>();
					var tier2Levelcount = coffeeRushConfig.GetRoundsRequiredForCoffeeTier(CoffeeRushConfig.Tier.Tier2);
					var tier3Levelcount = coffeeRushConfig.GetRoundsRequiredForCoffeeTier(CoffeeRushConfig.Tier.Tier3);
					var beatenLevels = coffeeRushProgress.GetCoffeRushBeatenLevels();
					// Equality rather than >= tracks each unlock for a single count only: with
					// tier 2 needing 5, a count of 5 tracks UnlockedTier2 and a count of 6 tracks
					// nothing.
					if (beatenLevels == tier2Levelcount)
					{
						_commandFactory.Get<TrackCoffeeRushActionCommand>().Execute(TrackCoffeeRushActionCommand.Action.UnlockedTier2);
					}
					else if (beatenLevels == tier3Levelcount)
					{
						_commandFactory.Get<TrackCoffeeRushActionCommand>().Execute(TrackCoffeeRushActionCommand.Action.UnlockedTier3);
					}
				}
				else
				{
					_commandFactory.Get<LoseCoffeeRushAtRiskCommand>().Execute();
				}
			}
		}
	}
}

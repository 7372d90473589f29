/*
 * Records a boost purchase in the game statistics by adding the bought amount to the boost totals
 * and the coin price to coins spent.
 */
using fenlevio.foundation;
using fenlevio.gameplay;

namespace fenlevio.application
{
	public class AddBoughtBoostToGameStatisticsCommand : BaseCommand
	{
		[Inject] protected GameStatisticsModel _gameStatisticsModel;

		public void Execute(BoostType boostType, int amount, int priceInCoins)
		{
			_gameStatisticsModel.statistics.boostStatistics.AddBoughtBoost(boostType, amount);
			_gameStatisticsModel.statistics.coinsStatistics.coinsSpent += priceInCoins;
		}
	}
}

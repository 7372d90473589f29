/*
 * Adds the given coin amount to the coins-spent total in the current game statistics.
 */
using fenlevio.foundation;

namespace fenlevio.gameplay
{
	public class AddCoinsSpentToGameStatisticsCommand : BaseCommand
	{
		[Inject]
		protected GameStatisticsModel _gameStatisticsModel;

		public void Execute(int coinsSpent)
		{
			_gameStatisticsModel.statistics.coinsStatistics.coinsSpent += coinsSpent;
		}
	}
}

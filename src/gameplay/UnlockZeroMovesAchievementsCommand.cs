using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
	/// <summary>
	/// Beating a level with no shot left unlocks the zero-moves achievement.
	/// </summary>
	public class UnlockZeroMovesAchievementsCommand : BaseCommand
	{
		[Inject] protected IAchievementsService _achievementsService;

		public void Execute(GameplayResultsParameters results)
		{
			if (results.isObjectiveComplete && results.cannonResults.shotsLeft == 0)
			{
				_achievementsService.Unlock(AchievementID.BEAT_WITH_ZERO);
			}
		}
	}
}

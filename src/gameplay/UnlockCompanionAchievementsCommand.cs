using fenlevio.foundation;

namespace fenlevio.gameplay
{
	/// <summary>
	/// Playing with a companion unlocks its achievement; the first three companions have one
	/// (the sea lion Pockets, the poodle and the panda), others have none.
	/// </summary>
	public class UnlockCompanionAchievementsCommand : BaseCommand
	{
		[Inject] protected IAchievementsService _achievementsService;

		public void Execute(string companionId)
		{
			if (string.IsNullOrEmpty(companionId))
			{
				return;
			}

			if (companionId.StartsWith("SeaLion"))
			{
				_achievementsService.Unlock(AchievementID.UNLOCK_POCKETS);
			}
			else if (companionId.StartsWith("Poodle"))
			{
				_achievementsService.Unlock(AchievementID.UNLOCK_POODLE);
			}
			else if (companionId.StartsWith("Panda"))
			{
				_achievementsService.Unlock(AchievementID.UNLOCK_PANDA);
			}
		}
	}
}

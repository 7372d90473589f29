namespace fenlevio.gameplay
{
	/// <summary>
	/// Using the fireball boost unlocks the fireball achievement.
	/// </summary>
	public class UnlockFireballAchievementsCommand : BaseNoAllocCommand
	{
		[Inject] protected IAchievementsService _achievementsService;

		public void Execute()
		{
			_achievementsService.Unlock(AchievementID.UNLOCK_FIREBALL);
		}
	}
}

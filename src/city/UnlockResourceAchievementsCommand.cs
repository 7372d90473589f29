using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
	/// <summary>
	/// Reports the 10,000 common resources (tomatoes in the first city) gathered in the current
	/// city's levels.
	/// </summary>
	public class UnlockResourceAchievementsCommand : BaseCommand
	{
		private const int TOMATOES_FOR_ACHIEVEMENT = 10000;

		[Inject]
		protected UserDataModel _userDataModel;

		[Inject]
		protected IAchievementsService _achievementsService;

		public void Execute()
		{
			IResourceCollectionReadonly gathered = _userDataModel.GetProgress().GetCurrentCityProgress().GetGatheredResources();
			if (gathered.GetAmountOfType(Resource.Type.Common) >= TOMATOES_FOR_ACHIEVEMENT)
			{
				_achievementsService.Unlock(AchievementID.TOMATOES_10K);
			}
		}
	}
}

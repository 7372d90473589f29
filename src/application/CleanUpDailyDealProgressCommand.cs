/*
 * Applies a CleanUpDailyDealDuplicatesTransaction to the user's progress through UserDataModel.
 */
using fenlevio.foundation;

namespace fenlevio.application
{
	public class CleanUpDailyDealProgressCommand : BaseCommand
	{
		[Inject]
		protected UserDataModel _userDataModel;

		public void Execute()
		{
			_userDataModel.ModifyProgress(new CleanUpDailyDealDuplicatesTransaction());
		}
	}
}

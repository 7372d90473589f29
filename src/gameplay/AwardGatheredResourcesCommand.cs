/*
 * Applies a collection of gathered resources to the user's stored progress through the injected
 * data model.
 */
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
	public class AwardGatheredResourcesCommand : BaseCommand
	{
		[Inject]
		protected UserDataModel _userDataModel;

		public AwardGatheredResourcesCommand()
		{

		}

		public void Execute(ResourceCollection resources)
		{
			foreach (Resource res in resources)
			{
				// Each resource becomes its own transaction, tagged with the current city read
				// afresh on every pass; an empty collection changes nothing.
				_userDataModel.ModifyProgress(new AwardGatheredResourcesTransaction(_userDataModel.GetProgress().GetWorldProgress().GetCurrentCity(), res));
			}
		}
	}
}

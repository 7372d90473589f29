/*
 * When recommended missions are unlocked, marks the given repeatable mission type complete for the
 * current city and then recomputes missions; otherwise it does nothing.
 */
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
	public class CompleteRepeatableMissionCommand : BaseCommand
	{
		[Inject] protected UserDataModel _userDataModel;
		[Inject] protected FeatureFlags _featureFlags;

		public void Execute(MissionConfig.MissionType type)
		{
			if (_userDataModel.GetProgress().IsFeatureUnlocked(UnlockableFeatures.RECOMMENDED_MISSIONS))
			{
				SBDebug.AddBreadcrumb("Complete repeatable mission " + type);
				int cityIndex = _userDataModel.GetProgress().GetWorldProgress().GetCurrentCity();
				_userDataModel.ModifyInventory(new SetRepeatableMissionCompleteTransaction(cityIndex, type));
				// This runs after the inventory change, so the update sees the completed state.
				_commandFactory.Get<UpdateMissionsCommand>().Execute();
			}
		}
	}
}

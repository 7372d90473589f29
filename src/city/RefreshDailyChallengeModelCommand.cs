/*
 * Replaces the stored daily challenge when it is invalid or its time is up, as long as the feature
 * is flagged on and unlocked. An expired challenge is tracked first. A new model is built and
 * stored only when the quests flag is off; otherwise the old model stays in place.
 */
using fenlevio.application;
using fenlevio.foundation;
using fenlevio.city;

namespace fenlevio.city
{
	public class RefreshDailyChallengeModelCommand : BaseCommand
	{
		[Inject]
		protected FeatureFlags _featureFlags;
		[Inject]
		protected UserDataModel _userDataModel;
		[Inject]
		protected IDateTimeService _dateTimeService;

		public void Execute()
		{
			if (_featureFlags.dailyChallenge && 
			    _userDataModel.GetProgress().IsFeatureUnlocked(UnlockableFeatures.DAILY_CHALLENGE))
			{
				IUserInventoryReadonly inventory = _userDataModel.GetInventory();
				bool dailyChallengeValid = inventory.GetDailyChallengeInventory().IsValid();
				bool dailyChallengeTimeUp = inventory.GetDailyChallengeInventory().TimeUp(_dateTimeService.Now(DateTimeType.Local));

				if (!dailyChallengeValid || dailyChallengeTimeUp)
				{
					// An invalid challenge whose time is not up is replaced without being tracked.
					if (dailyChallengeTimeUp)
					{
						_commandFactory.Get<TrackDailyChallengeCommand>().Execute();
					}

					if(!_featureFlags.quests)
					{
						DailyChallengeModel newDailyChallengeModel = _commandFactory.Get<SetupNewDailyChallengeModelCommand>().Execute();
						_userDataModel.ModifyInventory(new SetDailyChallengeTransaction(newDailyChallengeModel));
					}
				}
			}
		}
	}
}

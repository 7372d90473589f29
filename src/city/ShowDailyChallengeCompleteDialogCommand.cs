/*
 * Opens the daily challenge reward dialog when the feature is flagged on and unlocked, configures
 * it with the current daily challenge inventory, and yields until the modal command finishes;
 * otherwise it completes at once.
 */
using fenlevio.application;
using fenlevio.foundation;
using System.Collections;

namespace fenlevio.city
{
	public class ShowDailyChallengeCompleteDialogCommand : AsyncCommand
	{
		[Inject]
		protected FeatureFlags _featureFlags;
		[Inject]
		protected UserDataModel _userDataModel;

		protected override IEnumerator Run()
		{
			if (_featureFlags.dailyChallenge && _userDataModel.GetProgress().IsFeatureUnlocked(UnlockableFeatures.DAILY_CHALLENGE))
			{
				ShowModalDialogCommand<DailyChallengeRewardDialogRoot> dailyChallengeResultCommand = _commandFactory.Get<ShowModalDialogCommand<DailyChallengeRewardDialogRoot>>();

				yield return dailyChallengeResultCommand.ExecuteAsync((root) =>
				{
					root.Configure(_userDataModel.GetInventory().GetDailyChallengeInventory());
				});
			}
		}
	}
}

/*
 * Shows the daily challenge progress dialog and handles a ShowMe choice. If the challenge's city
 * is the current city and nodes remain, it opens the recommended level; if the city differs, it
 * shows the different-city dialog. A challenge in the current city with no remaining nodes only
 * logs a warning.
 */
using System.Collections;

namespace fenlevio.city
{
	public class ShowDailyChallengeProgressCommand : foundation.AsyncCommand
	{
		[Inject] protected application.UserDataModel _userDataModel;

		//  PUBLIC AND OVERRIDE FUNCTIONS
		protected override IEnumerator Run()
		{
			var showDialogCommand = _commandFactory.Get<application.ShowModalDialogCommand<DailyChallengeProgressDialogRoot, DailyChallengeProgressDialogRoot.UserAction>>();
			yield return showDialogCommand.ExecuteAsync(root => {

				// setup root scene with the given parameters
				root.Configure(_userDataModel.GetInventory().GetDailyChallengeInventory());
			});

			// The user action is read only after the dialog command's routine has finished, once
			// the dialog has been dismissed.
			var userAction = showDialogCommand.UserAction;
			if (userAction == DailyChallengeProgressDialogRoot.UserAction.ShowMe)
			{
				yield return _coroutineRunner.StartRoutine(GoToLevelRoutine());
			}
		}

		private IEnumerator GoToLevelRoutine() {
			var dailyChallengeInventory = _userDataModel.GetInventory().GetDailyChallengeInventory();
			if(dailyChallengeInventory.GetCity() == _userDataModel.GetProgress().GetWorldProgress().GetCurrentCity()) {
				if (dailyChallengeInventory.GetRemainingNodes().Count > 0) { // daily challenge has nodes left to complete
					yield return _commandFactory
						.Get<OpenRecommendedLevelForDailyChallengeCommand>()
						.ExecuteAsync(new application.ShowMeButtonFlowTrackingData("DailyChallenge", dailyChallengeInventory.GetUUID()));
				}
				else {
					SBDebug.LogWarning("GoToLevelRoutine called on an already completed daily challenge");
				}
			}
			else{
				// The different-city dialog gets the same challenge inventory so it can name the
				// city the challenge belongs to.
				yield return _commandFactory.Get<application.ShowModalDialogCommand<DailyChallengeDifferentCityDialogRoot>>().ExecuteAsync( root => {
					root.Configure(_userDataModel.GetInventory().GetDailyChallengeInventory());
				});
			}
		}
	}
}

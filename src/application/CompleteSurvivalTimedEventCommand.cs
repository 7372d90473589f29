/*
 * Completes a survival event by recording it as expired in the user's progress through a
 * transaction.
 */
using fenlevio.foundation;
using UnityEngine;

namespace fenlevio.application {
public class CompleteSurvivalTimedEventCommand : BaseCommand {
	[Inject] protected UserDataModel _userDataModel;

	public void Execute(SurvivalTimedEvent timedEvent) {
		_userDataModel.ModifyProgress(new MarkTimedEventAsExpiredTransaction(timedEvent.id));
	}
}
}

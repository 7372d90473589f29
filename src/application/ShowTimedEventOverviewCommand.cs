/*
 * Opens the matching overview for a timed event, judged against server time. Events that are
 * active or expired go straight to a view for their type. Any other event first shows an info
 * dialog, and goes on only if the user confirms and the event has become active by then. Treasure
 * hunt, offer, survival, small and competition events each go through their own dialog or command,
 * and only the survival view receives didJustWin.
 */
using System;
using System.Collections;
using fenlevio.foundation;
using UnityEngine;

namespace fenlevio.application {
public class ShowTimedEventOverviewCommand : BaseAsyncCommand {
	[Inject] protected IDateTimeService _dateTimeService;
	[Inject] protected UserDataModel _userDataModel;

	public Coroutine ExecuteAsync(TimedEvent timedEvent, bool didJustWin = false) {
		return _coroutineRunner.StartRoutine(Run(timedEvent, didJustWin));
	}

	IEnumerator Run(TimedEvent timedEvent, bool didJustWin) {
		DateTime serverTime = _dateTimeService.Now(DateTimeType.Server);
		bool isTimedEventActive = timedEvent.IsActive(serverTime);
		bool isTimedEventExpired = timedEvent.IsExpired(serverTime);

		if (isTimedEventActive || isTimedEventExpired) {
			yield return ShowTimedEvent(timedEvent, didJustWin);
		} else {
			var infoDialogCommand = _commandFactory.Get<ShowModalDialogCommand<TimedEventInfoDialogRoot>>();
			yield return infoDialogCommand.ExecuteAsync(root => root.Configure(timedEvent));
			// Server time is read again because the start may have passed while the info dialog
			// was open; if the event is still not active, nothing more is shown.
			if (infoDialogCommand.UserAction == DefaultModalUserAction.Ok && timedEvent.IsActive(_dateTimeService.Now(DateTimeType.Server))) {
				yield return ShowTimedEvent(timedEvent, didJustWin);
			}
		}
	}

	IEnumerator ShowTimedEvent(TimedEvent timedEvent, bool didJustWin) {
		if (timedEvent.Type == TimedEventConstants.Type.TreasureHunt) {
			yield return _commandFactory.Get<ShowModalDialogCommand<TreasureHuntOverviewRoot>>().ExecuteAsync(
				dialog => dialog.Configure((TreasureHuntTimedEvent)timedEvent)
			);
		} else if (timedEvent.Type == TimedEventConstants.Type.Offer) {
			OfferTimedEvent offerTimedEvent = (OfferTimedEvent) timedEvent;
			// Before its dialog opens, an offer has its segment determined and is marked as
			// started in the user's progress.
			_commandFactory.Get<DetermineTimedEventOfferSegmentCommand>().Execute(offerTimedEvent);
			_userDataModel.ModifyProgress(new MarkTimedEventAsStartedTransaction(timedEvent));
			var dialogCommand = _commandFactory.Get<ShowModalDialogCommand<TimedEventOfferDialogRoot, TimedEventOfferDialogRoot.UserAction>>();
			yield return dialogCommand.ExecuteAsync(dialog => dialog.Configure(offerTimedEvent));
			var userAction = dialogCommand.UserAction;
			// Only a purchase leads on to character customization, which receives the hat ids the
			// dialog reported.
			if (userAction.hasPurchasedOffer) {
				yield return _commandFactory.Get<city.ShowCharacterCustomizationAfterHatsUnlockCommand>().ExecuteAsync(dialogCommand.UserAction.purchasedHatIds);
			}
		} else if (timedEvent.Type == TimedEventConstants.Type.Survival) {
			yield return _commandFactory.Get<ShowSurvivalOverviewCommand>().ExecuteAsync((SurvivalTimedEvent)timedEvent, didJustWin);
		} else if (timedEvent is SmallTimedEvent) {
			yield return _commandFactory.Get<ShowSmallEventOverviewCommand>().ExecuteAsync((SmallTimedEvent)timedEvent);
		} else if (timedEvent is CompetitionTimedEvent) {
			yield return _commandFactory.Get<ShowTimedEventCompetitionCommand>().ExecuteAsync((CompetitionTimedEvent) timedEvent);
		} else {
			SBDebug.LogWarning("Cant show overview for invalid event type", timedEvent.Type.ToString());
		}
	}
}
}

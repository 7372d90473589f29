/*
 * Auto-opens the info dialog for the active gameplay-track timed event when the auto-open flag is
 * on, the event is not yet marked started, its content is available and the progress check passes.
 * After the dialog closes, the event is marked started whatever the answer. An Ok answer on a
 * still-active event leads on to the tracked overview.
 */
using System;
using System.Collections;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
	public class CityStartupAutoOpenTimedEventInfoCommand : AsyncCommand
	{
		[Inject]
		protected FeatureFlags _featureFlags;
		[Inject]
		protected ITimedEventsService _timedEventsService;
		[Inject]
		protected TimedEventsContentModel _timedEventsContentModel;
		[Inject]
		protected IDateTimeService _dateTimeService;
		[Inject]
		protected UserDataModel _userDataModel;

		protected override IEnumerator Run()
		{
			DateTime dateTime = _dateTimeService.Now(DateTimeType.Server);
			TimedEvent activeEvent = _timedEventsService.GetActiveEvent(TimedEventConstants.ParallelTimedEventsTrack.Gameplay, dateTime);

			//check if gameplay event should auto-open upon progression
			if (activeEvent != null
				&& _featureFlags.autoOpenTimedEvent
				&& !activeEvent.progress.IsMarkedAsStarted()
				&& _timedEventsContentModel.IsContentAvailable(activeEvent.Type, activeEvent.config.contentId)
				&& _commandFactory.Get<IsUserProgressHighEnoughCommand>().Execute(27, 1))
			{
				var infoDialogCommand = _commandFactory.Get<ShowModalDialogCommand<TimedEventInfoDialogRoot>>();
				yield return infoDialogCommand.ExecuteAsync((root) =>
				{
					root.Configure(activeEvent);
				});

				//explicitely mark as auto-opened
				_userDataModel.ModifyProgress(new MarkTimedEventAsStartedTransaction(activeEvent));

				// IsActive reuses the server time sampled before the dialog opened, not the time
				// at which it closed.
				if (infoDialogCommand.UserAction == DefaultModalUserAction.Ok && activeEvent.IsActive(dateTime))
				{
					_commandFactory.Get<TrackTimedEventAutoOpenCommand>().Execute(activeEvent);
					yield return _commandFactory.Get<ShowTimedEventOverviewCommand>().ExecuteAsync(activeEvent);
				}
			}
		}
	}
}

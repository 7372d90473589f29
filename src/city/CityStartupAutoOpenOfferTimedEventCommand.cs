/*
 * Auto-opens the overview of a timed offer event. This happens when the first upcoming-or-active
 * event is an Offer that is active at the current server time, is not yet marked as started, and
 * has its content available. The auto-open is tracked before the overview is shown and awaited.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
	public class CityStartupAutoOpenOfferTimedEventCommand : AsyncCommand
	{
		[Inject]
		protected FeatureFlags _featureFlags;
		[Inject]
		protected UserDataModel _userDataModel;
		[Inject]
		protected ITimedEventsService _timedEventsService;
		[Inject]
		protected TimedEventsContentModel _timedEventsContentModel;
		[Inject]
		protected IDateTimeService _dateTimeService;

		protected override IEnumerator Run()
		{
			List<TimedEvent> upcomingEvents = _timedEventsService.GetUpcomingOrActiveEvents();

			//check if there are any events that are starting soon or are already active
			if (upcomingEvents.Count > 0)
			{
				// Only the first entry is checked; if it is not an active offer, later offers in
				// the list are never looked at.
				TimedEvent upcomingOrActiveEvent = upcomingEvents[0];

				DateTime dateTime = _dateTimeService.Now(DateTimeType.Server);
				if (upcomingOrActiveEvent.Type == TimedEventConstants.Type.Offer && upcomingOrActiveEvent.IsActive(dateTime))
				{
					if (!upcomingOrActiveEvent.progress.IsMarkedAsStarted())
					{
						if (_timedEventsContentModel.IsContentAvailable(upcomingOrActiveEvent.Type, upcomingOrActiveEvent.config.contentId))
						{
							_commandFactory.Get<TrackTimedEventAutoOpenCommand>().Execute(upcomingOrActiveEvent);
							yield return _commandFactory.Get<ShowTimedEventOverviewCommand>().ExecuteAsync(upcomingOrActiveEvent);
						}
					}
				}
			}
		}
	}
}

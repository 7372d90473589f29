/*
 * Shows the overview dialog for a small timed event and tracks that it opened. If the user
 * confirms, it tracks that too and opens the ad wheel or the lives shop, depending on the event
 * type. Any other type only logs a warning.
 */
using System.Collections;
using System.Collections.Generic;
using fenlevio.city;
using fenlevio.foundation;
using UnityEngine;

namespace fenlevio.application {
public class ShowSmallEventOverviewCommand : BaseAsyncCommand {
	[Inject] protected ITrackingService _trackingService;

	public Coroutine ExecuteAsync(SmallTimedEvent timedEvent) {
		return _coroutineRunner.StartRoutine(Run(timedEvent));
	}

	IEnumerator Run(SmallTimedEvent timedEvent) {
		TrackEvent(timedEvent, "open");
		var showOverviewCommand = _commandFactory.Get<ShowModalDialogCommand<TimedEventSmallOverviewDialogRoot>>();
		yield return showOverviewCommand.ExecuteAsync(
			root => root.Configure(timedEvent)
			);
		// Only Ok, which the dialog's show-me button sends, goes further; any other dismissal ends
		// the routine after the "open" tracking.
		if (showOverviewCommand.UserAction == DefaultModalUserAction.Ok) {
			TrackEvent(timedEvent, "show_me");
			if (timedEvent.Type == TimedEventConstants.Type.DoubleAdWheel) {
				yield return _commandFactory.Get<OpenWheelDialogRootCommand>().ExecuteAsync(WheelDialogRoot.WheelType.AdWheel);
			} else if (timedEvent.Type == TimedEventConstants.Type.DoubleLifeRefill) {
				yield return _commandFactory.Get<ShowLivesShopCommand>().ExecuteAsync(false, "city_map");
			} else {
				SBDebug.LogWarning("Event type not handled for show me button", timedEvent.Type.ToString());
			}
		}
	}

	/// <summary>
	/// Sends one "small_event" tracking event carrying the event type, its id and the step name
	/// passed in.
	/// </summary>
	private void TrackEvent(SmallTimedEvent timedEvent, string param) {
		_trackingService.TrackEvent("small_event", new Dictionary<string, object>
		{
			{ "st1", timedEvent.Type },
			{ "st2", timedEvent.id },
			{ "param", param }
		});
	}
}
}

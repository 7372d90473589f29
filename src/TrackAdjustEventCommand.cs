/*
 * Passes an Adjust event token to the injected Adjust service, handing it the injected tracking
 * service as well.
 */
using System;
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio {
  

  public class TrackAdjustEventCommand : BaseCommand {

		 [Inject]
		protected IAdjustService _adjustService;
		 [Inject]
		protected application.ITrackingService _trackingService;

		public TrackAdjustEventCommand () {
		}

    public void Execute(string eventToken) {

			// Any exception is logged together with the token and not rethrown, so a failed track
			// never reaches the caller.
			try {
				_adjustService.Track(eventToken, _trackingService);
			} catch (Exception ex) {

				SBDebug.LogError(ex,"Error tracking event for Adjust SDK: " + eventToken);
			}
    }
  }
}

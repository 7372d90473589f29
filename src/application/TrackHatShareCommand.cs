/*
 * Sends a customization tracking event with action "share" for the given hat, without changing any
 * user data.
 */
using System;
using System.Collections.Generic;
using fenlevio.foundation;

namespace fenlevio.application
{
    public class TrackHatShareCommand : BaseCommand
    {
        [Inject] protected ITrackingService _trackingService;

        public void Execute(string hatId)
        {
            TrackShare(hatId);
        }

        private void TrackShare(string hatID)
        {
            // Null or empty ids are reported as "none", so the hat_id value is never blank.
            string hatValue = !string.IsNullOrEmpty(hatID) ? hatID : "none";

            var eventBody = new Dictionary<string, object>(StringComparer.Ordinal)
            {
                { "c_act", "share" },
                { "hat_id", hatValue }
            };

            _trackingService.TrackCustomization(eventBody);
        }
    }
}

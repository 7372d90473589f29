/*
 * Sends one customization tracking event with action "tap_share_icon" and the hat id, and changes
 * no user data.
 */
using System;
using System.Collections.Generic;
using fenlevio.foundation;

namespace fenlevio.application
{
    public class TrackTapHatShareIconCommand : BaseCommand
    {
        [Inject] protected ITrackingService _trackingService;

        public void Execute(string hatId)
        {
            TrackTapShare(hatId);
        }

        private void TrackTapShare(string hatID)
        {
            // Missing ids map to "none", as in the other hat tracking commands, so hat_id is never
            // empty.
            string hatValue = !string.IsNullOrEmpty(hatID) ? hatID : "none";

            var eventBody = new Dictionary<string, object>(StringComparer.Ordinal)
            {
                { "c_act", "tap_share_icon" },
                { "hat_id", hatValue }
            };

            _trackingService.TrackCustomization(eventBody);
        }
    }
}

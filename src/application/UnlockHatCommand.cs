/*
 * Unlocks a hat by applying an unlock transaction to the user data model, then sends a
 * customization tracking event with action "unlock_item".
 */
using System;
using System.Collections.Generic;
using fenlevio.foundation;

namespace fenlevio.application
{
    public class UnlockHatCommand : BaseCommand
    {
        [Inject] protected UserDataModel _userDataModel;
        [Inject] protected ITrackingService _trackingService;

        public void Execute(string hatId)
        {
            // The progress change is applied before tracking, so the event is sent only after
            // ModifyProgress returns without throwing.
            _userDataModel.ModifyProgress(new UnlockHatTransaction(hatId));
            TrackUnlock(hatId);
        }

        private void TrackUnlock(string hatID)
        {
            var eventBody = new Dictionary<string, object>(StringComparer.Ordinal)
            {
                {"c_act", "unlock_item"}
            };

            string hatValue = !string.IsNullOrEmpty(hatID) ? hatID : "none";
            eventBody.Add("hat_id", hatValue);

            _trackingService.TrackCustomization(eventBody);
        }
    }
}

/*
 * Equips a hat for the user by recording the choice in the user data model through a transaction,
 * then sends a customization tracking event that names that hat.
 */
using System;
using System.Collections.Generic;
using fenlevio.foundation;

namespace fenlevio.application
{
    public class EquipHatCommand : BaseCommand
    {
        [Inject] protected UserDataModel _userDataModel;
        [Inject] protected ITrackingService _trackingService;

        public void Execute(string hatId)
        {
            _userDataModel.ModifyProgress(new SetCurrentlyUsedHatTransaction(hatId));
            TrackEquip(hatId);
        }

        private void TrackEquip(string hatID)
        {
            var eventBody = new Dictionary<string, object>(StringComparer.Ordinal)
            {
                {"c_act", "equip_hat"}
            };

            // Null or empty ids are sent as "none", so every event carries a non-empty hat_id.
            string hatValue = !string.IsNullOrEmpty(hatID) ? hatID : "none";
            eventBody.Add("hat_id", hatValue);

            _trackingService.TrackCustomization(eventBody);
        }
    }
}

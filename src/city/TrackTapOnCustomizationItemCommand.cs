/*
 * Sends a "tap_hat" customization tracking event with the hat id and a status derived from whether
 * the hat is unlocked and from its price.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using fenlevio.foundation;
using fenlevio.application;


namespace fenlevio.city
{
    public class TrackTapOnCustomizationItemCommand : BaseCommand
    {

        [Inject] protected ITrackingService _trackingService;

        public void Execute(string hatID, int price, bool isUnlocked)
        {
            var eventBody = new Dictionary<string, object>(StringComparer.Ordinal)
            {
                { "c_act", "tap_hat" }
            };

            string hatValue = !string.IsNullOrEmpty(hatID) ? hatID : "none";
            eventBody.Add("hat_id", hatValue);

            // Unlocked takes precedence. Otherwise a positive price gives "purchasable" and a zero
            // or negative price stays "locked", so a locked hat priced 50 is "purchasable" but a
            // locked hat priced 0 is "locked".
            string status = "locked";
            if (isUnlocked)
            {
                status = "unlocked";
            }
            else if (price > 0)
            {
                status = "purchasable";
            }
            eventBody.Add("status", status);

            _trackingService.TrackCustomization(eventBody);
        }
    }
}

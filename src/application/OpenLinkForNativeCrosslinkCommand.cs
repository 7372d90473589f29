/*
 * Handles a tap on a crosslink. It sends a "tap" tracking event, which also advances the
 * crosslink's step counter, and then opens the crosslink's link in the system browser. When the
 * link ends with "adid=", the advertising id is appended first.
 */
using System.Collections.Generic;
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.application
{
    public class OpenLinkForNativeCrosslinkCommand : BaseCommand
    {
        [Inject]
        protected ITrackingService _trackingService;

        public void Execute(NativeCrosslink nativeCrosslink)
        {
            var trackingData = new Dictionary<string, object>();
            nativeCrosslink.AddTrackingDataAndIncrementStep("tap", trackingData);
            _trackingService.TrackNativeCrosslinkEvent(trackingData);

            var linkUrlToOpen = nativeCrosslink.linkUrl;

            //Append the advertising ID to the link to have attribution
            try
            {
                // Example: a link ending in "?adid=" with ad id X opens as "...?adid=X". If this
                // step throws, the exception is logged and the link opens unchanged.
                if (linkUrlToOpen.EndsWith("adid="))
                {
                    linkUrlToOpen += _trackingService.GetAdId();
                }
            }
            catch (System.Exception e)
            {
                SBDebug.LogException(e);
            }

            Application.OpenURL(linkUrlToOpen);
        }
    }
}

/*
 * Shows the interstitial modal for a given crosslink. It first sends a "show_interstitial"
 * tracking event, which advances the crosslink's step counter. It then yields on the modal dialog
 * command, passing a callback that configures the modal with the crosslink.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.application
{
    public class ShowNativeCrosslinkInterstitialCommand : BaseAsyncCommand
    {
        [Inject]
        protected ITrackingService _trackingService;

        public Coroutine ExecuteAsync(NativeCrosslink nativeCrosslink)
        {
            return _coroutineRunner.StartRoutine(Run(nativeCrosslink));
        }

        private IEnumerator Run(NativeCrosslink nativeCrosslink)
        {
            var trackingData = new Dictionary<string, object>();
            nativeCrosslink.AddTrackingDataAndIncrementStep("show_interstitial", trackingData);
            _trackingService.TrackNativeCrosslinkEvent(trackingData);

            yield return _commandFactory.Get<ShowModalDialogCommand<NativeCrosslinkInterstitialRoot>>()
                    .ExecuteAsync(root => root.Configure(nativeCrosslink));
        }
    }
}

/*
 * Opens the character customization dialog as a coroutine. It first sends a "tap_icon"
 * customization tracking event, then shows the dialog through a modal dialog command and passes an
 * optional hat id that the dialog root is configured with.
 */
using System;
using System.Collections;
using fenlevio.foundation;
using fenlevio.application;
using System.Collections.Generic;

namespace fenlevio.city
{
    public class ShowCharacterCustomizationDialogCommand : BaseAsyncCommand
    {
        [Inject] protected ContentService _contentService;
        [Inject] protected IBlockInputEngine _blockInputEngine;
        [Inject] protected ITrackingService _trackingService;
        [Inject] protected ConfigService _configService;

        public UnityEngine.Coroutine ExecuteAsync(string hatIdToFocus = null)
        {
            return StartCoroutine(Run(hatIdToFocus));
        }

        private IEnumerator Run(string hatIdToFocus)
        {
            TrackOpen();

            // Configure receives hatIdToFocus, which is null when the caller gave no hat id.
            yield return _commandFactory.Get<ShowModalDialogCommand<CharacterCustomizationDialogRoot>>()
                .ExecuteAsync((root) => { root.Configure(hatIdToFocus); }, null);
        }

        private void TrackOpen()
        {
            var eventBody = new Dictionary<string, object>(StringComparer.Ordinal)
            {
                {"c_act", "tap_icon"}
            };

            _trackingService.TrackCustomization(eventBody);
        }
    }
}

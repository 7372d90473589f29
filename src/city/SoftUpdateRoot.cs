/*
 * Soft update modal. The update button tracks a click, opens the store URL for the current
 * environment from the general config, and closes the modal; the dismiss button just closes it.
 */
using UnityEngine;
using UnityEngine.UI;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
    /// <summary>
    /// Modal scene root.
    /// </summary>
    public class SoftUpdateRoot : AnimatedModalSceneRoot
    {
        // ReSharper disable Unity.PerformanceAnalysis

        public Button updateButton;
        public Button dismissButton;
        
        [Inject]
        protected ITrackingService _trackingService;
        [Inject]
        protected ConfigService _configService;
        
        public override void OnPostConstruct()
        {
            updateButton.AddClickListener(HandleUpdateButton);
            // Dismissing this way sends no tracking event, unlike the update button.
            dismissButton.AddClickListener(Dismiss);
        }
        
        private void HandleUpdateButton()
        {
            _trackingService.TrackEvent("soft_update_clicked");

            var updateURLs = _configService.GetConfig<GeneralConfig>().updateURLs;
            var url = updateURLs.GetURL(SbsEnvironment.CurrentEnvironment);
            Application.OpenURL(url);
            
            Dismiss();
        }
    }
}

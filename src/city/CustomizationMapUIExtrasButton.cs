/*
 * Extras button for character customization. It is locked when the feature flag is off or the
 * player's progress has not unlocked the feature. Otherwise it polls once a second until hats are
 * available, showing a spinner and keeping the button disabled until then. The badge and subtitle
 * mirror the provider's notification count.
 */
using System.Collections;
using JetBrains.Annotations;
using fenlevio.application;

namespace fenlevio.city
{
    public class CustomizationMapUIExtrasButton : BaseMapUIExtrasButton
    {
        public UISpinner loadingIndicator;

        private CustomizationNotificationCountProvider _notifcationCountProvider;

        public void Configure(ContentService contentService, FeatureFlags featureFlags, UserDataModel userDataModel, CustomizationNotificationCountProvider notifcationCountProvider)
        {
            _notifcationCountProvider = notifcationCountProvider;

            // Either condition alone locks the button.
            bool isLocked = (!featureFlags.characterCustomization) ||
                            (!userDataModel.GetProgress().IsFeatureUnlocked(UnlockableFeatures.CHARACTER_CUSTOMIZATION));

            if (!isLocked)
            {
                SetLocked(false);
                StartCoroutine(UpdateRoutine(contentService));
                // Initial sync, so the badge is correct before any change signal fires.
                HandleNotificationCountChanged();
            }
            else
            {
                loadingIndicator.gameObject.SetActive(false);
                SetLocked(true);
            }

            // Subscribed in both branches; OnDisable removes the listener.
            _notifcationCountProvider.NotificationCountChangedSignal.AddListener(HandleNotificationCountChanged);
        }

        [UsedImplicitly]
        protected void OnDisable()
        {
            // Configure is the only place that subscribes, so after a re-enable no updates arrive
            // until Configure runs again.
            _notifcationCountProvider.NotificationCountChangedSignal.RemoveListener(HandleNotificationCountChanged);
        }

        private void HandleNotificationCountChanged()
        {
            int newNotificationCount = _notifcationCountProvider.GetNotificationCount();
            SetNotificationCount(newNotificationCount);

            // A positive count goes into the localized subtitle; zero clears the subtitle.
            if (newNotificationCount > 0)
            {
                subTitleLabel.text = L.Format(LocaKeys.SETTINGS_tab_extras_count_new, newNotificationCount);
            }
            else
            {
                subTitleLabel.text = string.Empty;
            }
        }

        private IEnumerator UpdateRoutine(ContentService contentService)
        {
            var hasHatsAvailable = false;
            // One wait object is reused for every iteration.
            var waitSeconds = new ReusableWaitForSecondsRealtime(1f);

            while (!hasHatsAvailable)
            {
                // Each pass overrides the interactable state that SetLocked(false) set. The loop
                // ends on the first pass that finds hats, which leaves the button enabled and the
                // spinner hidden.
                hasHatsAvailable = contentService.HasHatsAvailable();
                
                loadingIndicator.gameObject.SetActive(!hasHatsAvailable);
                button.interactable = hasHatsAvailable;

                yield return waitSeconds;
            }
        }
    }
}

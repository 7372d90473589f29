/*
 * Settings sub-page that binds toggles to IUserSettingsService: one for GDPR ad consent and one
 * for each local notification reason, plus a back button that closes the content. Every toggle
 * gets its stored value before its listener is added, so setting isOn during setup does not write
 * the value back to the service.
 */
using UnityEngine;
using UnityEngine.UI;
using fenlevio.application;

namespace fenlevio.city
{
    public class NotificationSettingsMapUITabContent : BaseMapUITabContent
    {
        //========================================
        // Serialized Fields
        //========================================
        #region Serialized Fields

        [Header("Personalization Toggles")]
        public Toggle adPersonalizationToggle;

        /// <summary>
        /// Hidden when the localNotifications feature flag is off.
        /// </summary>
        [Header("Notification Toggles")]
        public RectTransform notificationsPanel;
        public Toggle lifesRefilledNotificationsToggle;
        public Toggle factoriesFullNotificationsToggle;
        public Toggle dailyChallengeNotificationsToggle;
       
        [Header("Bottom Area")]
        public Button backButton;
        #endregion

        //========================================
        // Injected Fields
        //========================================
        #region Injected Fields

        [Inject]
        protected IUserSettingsService _userSettingsService;

        #endregion

        //========================================
        // BaseMapUITabContent Methods
        //========================================

        protected override void Configure()
        {
            SetupPersonalizationToggles();
            SetupNotificationToggles();

            backButton.AddClickListener(HandleDialogBackButton);
        }

        private void SetupPersonalizationToggles()
        {
            adPersonalizationToggle.isOn = _userSettingsService.GetGDPRAdConsent();
            adPersonalizationToggle.onValueChanged.AddListener(HandleToggleAdPersonalization);
        }

        private void HandleToggleAdPersonalization(bool value)
        {
            // Each toggle change is saved at once; there is no confirm step.
            _userSettingsService.SetGDPRAdConsent(value);
        }

        private void HandleDialogBackButton()
        {
            _contentHolder.CloseContent();
        }

        private void SetupNotificationToggles()
        {
            // The flag only hides the panel. The toggles below are still set up and wired either
            // way.
            bool showLocalNotificationOptions = FeatureFlagsContainer.Instance.localNotifications;

            notificationsPanel.gameObject.SetActive(showLocalNotificationOptions);

            // The toggles show opt-in while the service stores opt-out, so the value is inverted
            // in both directions. Example: a stored opt-out of true gives an off toggle, and
            // switching it on calls SetNotificationOptOutFor with false.
            lifesRefilledNotificationsToggle.isOn = !_userSettingsService.GetNotificationOptOutFor(NotificationReason.LivesRefilled);
            lifesRefilledNotificationsToggle.onValueChanged.AddListener(HandleToggleNotificationLifesRefilled);

            factoriesFullNotificationsToggle.isOn = !_userSettingsService.GetNotificationOptOutFor(NotificationReason.FactoriesFull);
            factoriesFullNotificationsToggle.onValueChanged.AddListener(HandleToggleNotificationFactoriesFull);

            dailyChallengeNotificationsToggle.isOn = !_userSettingsService.GetNotificationOptOutFor(NotificationReason.DailyChallenge);
            dailyChallengeNotificationsToggle.onValueChanged.AddListener(HandleToggleNotificationDailyChallenge);
        }

        private void HandleToggleNotificationLifesRefilled(bool value)
        {
            // Same inversion as in SetupNotificationToggles: turning the toggle on clears the
            // opt-out.
            _userSettingsService.SetNotificationOptOutFor(NotificationReason.LivesRefilled, !value);
        }

        private void HandleToggleNotificationFactoriesFull(bool value)
        {
            _userSettingsService.SetNotificationOptOutFor(NotificationReason.FactoriesFull, !value);
        }

        private void HandleToggleNotificationDailyChallenge(bool value)
        {
            _userSettingsService.SetNotificationOptOutFor(NotificationReason.DailyChallenge, !value);
        }
    }
}

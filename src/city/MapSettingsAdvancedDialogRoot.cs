/*
 * Binds the advanced settings dialog's toggles to the audio engine and the user settings service.
 * After base construction it wires, in turn, the music and sound toggles, the ad-consent toggle
 * and three notification toggles. Each handler writes the new value straight back to its service.
 * Notification toggles show the inverse of a stored opt-out flag, so on means not opted out. The
 * notification panel is shown only when the local-notifications flag is set.
 */
using UnityEngine;
using UnityEngine.UI;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
	public class MapSettingsAdvancedDialogRoot : BaseMapSettingsDialogRoot
	{
		public Toggle musicToggle;
		public Toggle sfxToggle;
		public RectTransform notificationsPanel;
		public Toggle adPersonalizationToggle;
		public Toggle lifesRefilledNotificationsToggle;
		public Toggle factoriesFullNotificationsToggle;
		public Toggle dailyChallengeNotificationsToggle;

		[Inject] protected IAudioEngine _audioEngine;
		[Inject] protected IUserSettingsService _userSettingsService;

		public override void OnPostConstruct()
		{
			base.OnPostConstruct();

			SetupAudioToggles();
			SetupPersonalizationToggles();
			SetupNotificationToggles();
		}

		private void SetupAudioToggles()
		{
			musicToggle.onValueChanged.AddListener(HandleToggleMusic);
			sfxToggle.onValueChanged.AddListener(HandleToggleSFX);

			// The listeners are already attached here, so if isOn changes, the handler runs and
			// re-applies the engine's current state with no fade.
			musicToggle.isOn = _audioEngine.IsMusicOn();
			sfxToggle.isOn = _audioEngine.IsSfxOn();
		}

		void HandleToggleMusic(bool value)
		{
			// A zero fade applies the change immediately.
			_audioEngine.ToggleMusicVolume(value, fadeDuration: 0f);
		}

		void HandleToggleSFX(bool value)
		{
			_audioEngine.ToggleSfxVolume(value, fadeDuration: 0f);
		}

		private void SetupPersonalizationToggles()
		{
			// The value is set before the listener is added, so loading it does not write the
			// consent back.
			adPersonalizationToggle.isOn = _userSettingsService.GetGDPRAdConsent();
			adPersonalizationToggle.onValueChanged.AddListener(HandleToggleAdPersonalization);
		}

		void HandleToggleAdPersonalization(bool value)
		{
			_userSettingsService.SetGDPRAdConsent(value);
		}

		private void SetupNotificationToggles()
		{
			// Instance is read without a null check, so the container must exist before this
			// dialog is constructed.
			bool hasLocalNotifications = FeatureFlagsContainer.Instance.localNotifications;
			notificationsPanel.gameObject.SetActive(hasLocalNotifications);

			// Example: a stored opt-out of true gives isOn false. Switching the toggle on later
			// stores an opt-out of false through !value in the handler.
			lifesRefilledNotificationsToggle.isOn = !_userSettingsService.GetNotificationOptOutFor(NotificationReason.LivesRefilled);
			lifesRefilledNotificationsToggle.onValueChanged.AddListener(HandleToggleNotificationLifesRefilled);

			factoriesFullNotificationsToggle.isOn = !_userSettingsService.GetNotificationOptOutFor(NotificationReason.FactoriesFull);
			factoriesFullNotificationsToggle.onValueChanged.AddListener(HandleToggleNotificationFactoriesFull);

			dailyChallengeNotificationsToggle.isOn = !_userSettingsService.GetNotificationOptOutFor(NotificationReason.DailyChallenge);
			dailyChallengeNotificationsToggle.onValueChanged.AddListener(HandleToggleNotificationDailyChallenge);
		}

		void HandleToggleNotificationLifesRefilled(bool value)
		{
			_userSettingsService.SetNotificationOptOutFor(NotificationReason.LivesRefilled, !value);
		}

		void HandleToggleNotificationFactoriesFull(bool value)
		{
			_userSettingsService.SetNotificationOptOutFor(NotificationReason.FactoriesFull, !value);
		}

		void HandleToggleNotificationDailyChallenge(bool value)
		{
			_userSettingsService.SetNotificationOptOutFor(NotificationReason.DailyChallenge, !value);
		}
	}
}

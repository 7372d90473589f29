/*
 * Connects the music, sound and notification toggles to the audio engine and the user settings
 * service. Configure has to be called first. It loads the current values into the toggles and
 * sends later changes back to those services.
 */
using UnityEngine;
using UnityEngine.UI;
using fenlevio.application;

namespace fenlevio.city {
	public class MapSettingsSettingsPanel : MonoBehaviour {

		public Toggle musicToggle;
		public Toggle sfxToggle;

		public RectTransform notificationsPanel;
		public Toggle lifesRefilledNotificationsToggle;
		public Toggle factoriesFullNotificationsToggle;
		public Toggle dailyChallengeNotificationsToggle;

		private IAudioEngine _audioEngine;
		private IUserSettingsService _userSettingsService;

		public void Configure( IAudioEngine audioEngine, IUserSettingsService userSettingsService) {
			_audioEngine = audioEngine;
			_userSettingsService = userSettingsService;

			SetupAudioToggles();
			SetupNotificationToggles();
		}

		/// <summary>
		/// Listeners are added before isOn is set. If the stored value differs from the toggle's
		/// scene state, the handler runs and passes that same value back to the audio engine.
		/// </summary>
		private void SetupAudioToggles() {
			musicToggle.onValueChanged.AddListener(HandleToggleMusic);
			sfxToggle.onValueChanged.AddListener(HandleToggleSFX);

			musicToggle.isOn = _audioEngine.IsMusicOn();
			sfxToggle.isOn = _audioEngine.IsSfxOn();
		}

		private void HandleToggleMusic(bool value) {
			_audioEngine.ToggleMusicVolume(value);
		}

		private void HandleToggleSFX(bool value) {
			_audioEngine.ToggleSfxVolume(value);
		}

		/// <summary>
		/// With the local notifications flag off, the panel is hidden but its toggles are still
		/// initialised.
		/// </summary>
		private void SetupNotificationToggles() {
			var isNotificationFlagEnabled = FeatureFlagsContainer.Instance.localNotifications;
			notificationsPanel.gameObject.SetActive(isNotificationFlagEnabled);

			// A toggle shows on when the user has not opted out, so the value is inverted both
			// ways. isOn is set before the listener is added, so loading does not write back.
			lifesRefilledNotificationsToggle.isOn = !_userSettingsService.GetNotificationOptOutFor(NotificationReason.LivesRefilled);
			lifesRefilledNotificationsToggle.onValueChanged.AddListener(HandleToggleNotificationLifesRefilled);

			factoriesFullNotificationsToggle.isOn = !_userSettingsService.GetNotificationOptOutFor(NotificationReason.FactoriesFull);
			factoriesFullNotificationsToggle.onValueChanged.AddListener(HandleToggleNotificationFactoriesFull);

			dailyChallengeNotificationsToggle.isOn = !_userSettingsService.GetNotificationOptOutFor(NotificationReason.DailyChallenge);
			dailyChallengeNotificationsToggle.onValueChanged.AddListener(HandleToggleNotificationDailyChallenge);
		}

		/// <summary>
		/// Turning the toggle off stores an opt-out of true.
		/// </summary>
		private void HandleToggleNotificationLifesRefilled(bool value) {
			_userSettingsService.SetNotificationOptOutFor(NotificationReason.LivesRefilled, !value);
		}

		private void HandleToggleNotificationFactoriesFull(bool value) {
			_userSettingsService.SetNotificationOptOutFor(NotificationReason.FactoriesFull, !value);
		}

		private void HandleToggleNotificationDailyChallenge(bool value) {
			_userSettingsService.SetNotificationOptOutFor(NotificationReason.DailyChallenge, !value);
		}
	}

}

/*
 * Builds the general settings page: it binds the settings and language buttons to outgoing signals
 * and shows or hides sections behind feature flags. It also sets up the platform's social login
 * button and the Facebook panel. Configure has to run before the first Update, because Update
 * reads the social identity service and the chosen login button every frame. Each frame the login
 * label, the button's interactability and the achievements panel are recomputed from the login
 * state.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

using TMPro;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city {
	public class MapSettingsGeneralPanel : MonoBehaviour {

		public ButtonSignal settingsPressedSignal = new ButtonSignal();
		public ButtonSignal languagePressedSignal = new ButtonSignal();

		public Button settingsButton;

		public RectTransform helpshiftPanel;
		public Button helpshiftHelpButton;

		public Button creditsButton;

		public RectTransform languagePanel;
		public Button languageButton;
		public Text languageButtonLabel;

		public TextMeshProUGUI versionLabel;
		public TextMeshProUGUI userIdLabel;

		public MapSettingsSocialLoginButton googlePlayButton;
		public MapSettingsSocialLoginButton gameCenterButton;

		public FacebookPanel facebookPanel;

		public TextMeshProUGUI socialLoginInfoLabel;

		public Transform googlePlayAchievementsPanel;
		public Button googlePlayAchievementsButton;

		private IHelpshiftService _helpshiftService;
		private ISocialIdentityService _socialIdentityService;
		private FacebookUIDataProvider _facebookDataProvider;
		/// <summary>
		/// Set in SetupSocialLogin: the Google Play button on Android, and the Game Center button
		/// everywhere else.
		/// </summary>
		private MapSettingsSocialLoginButton _socialLoginButton;

		public void Configure(IHelpshiftService helpshiftService, ISocialIdentityService socialIdentityService, FacebookUIDataProvider facebookDataProvider) {
			_helpshiftService = helpshiftService;
			_socialIdentityService = socialIdentityService;
			_facebookDataProvider = facebookDataProvider;

			settingsPressedSignal.BindToButton(settingsButton);
			languagePressedSignal.BindToButton(languageButton);

			SetupHelpshift();
			SetupLocalization();
			SetupBuildInfo();
			SetupSocialLogin();
			SetupFacebookLogin();

			// Hidden at first; once the panel is enabled, UpdateGooglePlayAchievementsButton sets
			// its visibility every frame.
			googlePlayAchievementsPanel.gameObject.SetActive(false);
		}

		private void SetupSocialLogin() {
			googlePlayButton.gameObject.SetActive(false);
			gameCenterButton.gameObject.SetActive(false);

			// Both buttons are hidden first so that only one ends up visible. Any platform other
			// than Android, including the editor, gets Game Center.
			if (Application.platform == RuntimePlatform.Android) {
				googlePlayButton.gameObject.SetActive(true);
				_socialLoginButton = googlePlayButton;
			} else {
				gameCenterButton.gameObject.SetActive(true);
				_socialLoginButton = gameCenterButton;
			}

			if (_socialLoginButton) {
				_socialLoginButton.button.AddClickListener(HandleSocialButton);
			}

			// With the flag off, no listener is added, and the panel stays hidden because
			// UpdateGooglePlayAchievementsButton also checks the flag.
			if (FeatureFlagsContainer.Instance.googlePlayAchievementsButton) {
				googlePlayAchievementsButton.AddClickListener(HandleGooglePlayAchievementsButton);
			}
		}

		private void SetupFacebookLogin() {
			facebookPanel.Configure(_facebookDataProvider);
		}

		private void SetupHelpshift() {
			helpshiftHelpButton.AddClickListener(HelpshiftFAQButtonPressed);

			// The FAQ listener is attached either way; only the panel's visibility follows the
			// flag.
			if (!FeatureFlagsContainer.Instance.helpshift) {
				helpshiftPanel.gameObject.SetActive(false);
			}
		}

		private void HelpshiftFAQButtonPressed() {
			_helpshiftService.ShowFAQ();
		}

		private void SetupLocalization() {
			UpdateLanguageButton();
		}

		public void UpdateLanguageButton() {
			LocalizationConstants.Language currentLanguage = LocalizationService.GetCurrentLanguage();
			languageButtonLabel.text = L.Format(LocaKeys.SETTINGS_language_button_prefix) + " " + LocalizationConstants.LanguageKeyToFullName(currentLanguage);
		}

		/// <summary>
		/// LoggedOut or None starts a login and disables the button. LoggedIn logs out. LoggingIn
		/// does nothing.
		/// </summary>
		private void HandleSocialButton() {
			var loginState = _socialIdentityService.LoginState;
			if (loginState == LoginState.LoggedOut || loginState == LoginState.None) {
				_socialIdentityService.Login();
				_socialLoginButton.button.interactable = false;
			} else if (loginState == LoginState.LoggedIn) {
				_socialIdentityService.Logout();
			}
		}

		private void Update() {
			UpdateTextsInSocialLoginButtons();
		}

		/// <summary>
		/// OnEnable can fire before Configure sets the service, so it skips until then. After that
		/// it refreshes the texts as soon as the panel is shown.
		/// </summary>
		private void OnEnable() {
			if (_socialIdentityService != null) {
				UpdateTextsInSocialLoginButtons();
			}
		}

		/// <summary>
		/// The info label is reset to the login hint every frame. Only a logged-in non-Android user
		/// gets a different text, one that explains how to log out in Game Center.
		/// </summary>
		private void UpdateTextsInSocialLoginButtons() {
			socialLoginInfoLabel.text = L.Format(LocaKeys.SETTINGS_login_to_save);
			var loginState = _socialIdentityService.LoginState;

			_socialLoginButton.button.interactable = loginState != LoginState.LoggingIn;

			if (loginState == LoginState.LoggedIn) {
				if (Application.platform == RuntimePlatform.Android) {
					_socialLoginButton.label.text = L.Format(LocaKeys.SETTINGS_logout);
				} else {
					_socialLoginButton.label.text = L.Format(LocaKeys.SETTINGS_ios_game_center);
					socialLoginInfoLabel.text = L.Format(LocaKeys.SETTINGS_ios_game_center_how_to_logout);
				}
			} else if (loginState == LoginState.LoggingIn) {
				_socialLoginButton.label.text = L.Format(LocaKeys.SETTINGS_logging_in);
			} else {
				_socialLoginButton.label.text = L.Format(LocaKeys.SETTINGS_login);
			}

			UpdateGooglePlayAchievementsButton();
		}

		/// <summary>
		/// Visible only when all three conditions hold: the user is logged in, the platform is
		/// Android and the achievements flag is on.
		/// </summary>
		private void UpdateGooglePlayAchievementsButton() {
			var loginState = _socialIdentityService.LoginState;
			var isGooglePlayAchievementsButtonVisible = loginState == LoginState.LoggedIn 
													 && Application.platform == RuntimePlatform.Android 
													 && FeatureFlagsContainer.Instance.googlePlayAchievementsButton;

			googlePlayAchievementsPanel.gameObject.SetActive(isGooglePlayAchievementsButtonVisible);
		}

		private void HandleGooglePlayAchievementsButton() {
			UnityEngine.Social.ShowAchievementsUI();
		}

		/// <summary>
		/// Public so the dialog can rebuild the user id and build number labels after a language
		/// change.
		/// </summary>
		public void SetupBuildInfo() {
			userIdLabel.text = L.Format(LocaKeys.SETTINGS_sbs_user_id, Alsanor.Services.SBS.Authentication.GetUserContext().user_id);
			versionLabel.text = L.Format(LocaKeys.SETTINGS_version, Versioning.BuildInfo.Load().GetBuildNumberString());
		}
	}

}

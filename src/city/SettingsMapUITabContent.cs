/*
 * Drives the main settings tab of the map UI. Configure wires the sub-page buttons for
 * notification settings, language and credits, the Helpshift FAQ button and badge, the platform
 * login button, the Facebook panel, the music and sound-effect toggles and the build info labels.
 * The platform login label and its interactable state are not event-driven: Update reads the
 * social login state again every frame. Listeners added to the Helpshift count signal and to the
 * Facebook login and logout signals are removed in OnDisable and OnDestroy respectively.
 */
using DG.Tweening;
using JetBrains.Annotations;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.application;

namespace fenlevio.city
{
    public class SettingsMapUITabContent : BaseMapUITabContent
    {
        //========================================
        // Serialized Fields
        //========================================
        #region Serialized Fields

        // Top Buttons
        [Header("Top Buttons")]
        public Button notificationSettingsButton;
        public Button helpshiftButton;
        public Button languageButton;
        public Text languageButtonLabel;
        public Button creditsButton;
        /// <summary>
        /// Enabled only while the Helpshift provider reports a count above zero.
        /// </summary>
        public Image helpshiftNotificationBadge;

        // Platform Login
        [Header("Platform login")]
        public TextMeshProUGUI socialLoginInfoLabel;

        // Google Play
        [Header("Google Play")]
        public Transform googlePlayPanel;
        /// <summary>
        /// Used on Android; every other platform uses gameCenterLoginButton.
        /// </summary>
        public MapSettingsSocialLoginButton googlePlayLoginButton;
        public Transform googlePlayAchievementsPanel;
        public Button googlePlayAchievementsButton;

        // Game Center
        [Header("Game Center")]
        public Transform gameCenterPanel;
        public MapSettingsSocialLoginButton gameCenterLoginButton;

        // Facebook
        [Header("Facebook")]
        public List<ImageCacheSpriteBehaviour> imageCacheSprites;
        public FacebookPanel facebookPanel;

        // Sound Buttons
        [Header("Sound Buttons")]
        public Button musicButton;
        public Image musicButtonOnIcon;
        public Image musicButtonOffIcon;

        public Button sfxButton;
        public Image sfxButtonOnIcon;
        public Image sfxButtonOffIcon;

        // Bottom Infos
        [Header("Bottom Infos")]
        public TextMeshProUGUI buildVersionLabel;
        public TextMeshProUGUI userIdLabel;
        public TextMeshProUGUI buildDateLabel;

        #endregion

        //========================================
        // Injected Fields
        //========================================
        #region Injected Fields

        [Inject]
        protected IHelpshiftService _helpshiftService;

        [Inject]
        protected ISocialIdentityService _socialIdentityService;

        [Inject]
        protected IFacebookService _facebookService;

        [Inject]
        protected IImageCacheService _imageCacheService;

        [Inject]
        protected IAudioEngine _audioEngine;

        [Inject]
        protected ConfigService _configService;

        [Inject]
        protected FacebookModel _facebookModel;

        [Inject]
        protected UserDataModel _userDataModel;

        [Inject]
        protected FeatureFlags _featureFlags;

        #endregion

        //========================================
        // Runtime Evaluated Fields
        //========================================

        private MapSettingsSocialLoginButton _socialLoginButton;
        /// <summary>
        /// Created fresh in SetupFacebookLogin and handed to facebookPanel. _socialLoginButton
        /// above is set in SetupPlatformLogin and is read every frame from Update.
        /// </summary>
        private FacebookUIDataProvider _facebookUIDataProvider;

        #region BaseMapUITabContent Methods

        protected override void Configure()
        {
            notificationSettingsButton.AddClickListener(HandleNotificationSettingsButton);

            SetupHelpshift();
            SetupPlatformLogin();
            SetupFacebookLogin();
            SetupSoundButtons();
            SetupBuildInfo();

            // Run after the setup calls so that the language label and the Helpshift badge show
            // current values when the tab opens.
            UpdateLanguageButton();
            UpdateHelpshiftNotificationCount();

            languageButton.AddClickListener(HandleLanguageButton);
            creditsButton.AddClickListener(HandleCreditsButton);
        }

        /// <summary>
        /// Refreshes the language label when the language sub-page closes, since the language may
        /// have changed there; closing any other sub-page does nothing here.
        /// </summary>
        protected override void HandleCloseSubContent(IMapUITabContent subContent)
        {
            if (subContent is LanguageMapUITabContent)
            {
                UpdateLanguageButton();
            }
        }
        #endregion

        [UsedImplicitly]
        protected void Update()
        {
            // Polling the login state is what re-enables the button after HandleSocialButton
            // disables it, as soon as the state is no longer LoggingIn.
            UpdateTextsInSocialLoginButtons();
        }

        [UsedImplicitly]
        protected void OnDisable()
        {
            // Checks the same flag as SetupHelpshift, so only a listener that was added is
            // removed.
            if (_featureFlags.helpshift)
            {
                _contentHolder.GetNotificationCountProviders().Get<HelpshiftNotificationCountProvider>().NotificationCountChangedSignal.RemoveListener(UpdateHelpshiftNotificationCount);
            }
        }

        //========================================
        // Private Methods
        //========================================

        #region Private Methods
        private void SetupHelpshift()
        {
            helpshiftButton.gameObject.SetActive(_featureFlags.helpshift);
            if (_featureFlags.helpshift)
            {
                helpshiftButton.AddClickListener(()=> { _helpshiftService.ShowFAQ(); });

                _contentHolder.GetNotificationCountProviders().Get<HelpshiftNotificationCountProvider>().NotificationCountChangedSignal.AddListener(UpdateHelpshiftNotificationCount);
            }
        }

        private void UpdateHelpshiftNotificationCount()
        {
            int notificationCount = _contentHolder.GetNotificationCountProviders().Get<HelpshiftNotificationCountProvider>().GetNotificationCount();
            // Example: a count of 0 hides the badge and 3 shows it; the number itself is not
            // displayed.
            helpshiftNotificationBadge.enabled = notificationCount > 0;
        }

        private void HandleNotificationSettingsButton()
        {
            // Each sub-page handler only chooses the root type passed to LoadAndShowSubPage.
            LoadAndShowSubPage<NotificationSettingsMapUITabRoot>();
        }

        private void HandleLanguageButton()
        {
            LoadAndShowSubPage<LanguageMapUITabRoot>();
        }

        private void HandleCreditsButton()
        {
            LoadAndShowSubPage<CreditsMapUITabRoot>();
        }

        private void UpdateLanguageButton()
        {
            LocalizationConstants.Language language = LocalizationService.GetCurrentLanguage();
            // The label reads the localized prefix, a space, then the full name of the current
            // language.
            languageButtonLabel.text = L.Format(LocaKeys.SETTINGS_language_button_prefix) + " " +
                                       LocalizationConstants.LanguageKeyToFullName(language);
        }

        private void SetupPlatformLogin()
        {
            // Both panels start hidden so that exactly one is shown below: Google Play on Android,
            // Game Center on every other platform, including the editor.
            googlePlayPanel.gameObject.SetActive(false);
            gameCenterPanel.gameObject.SetActive(false);

            if (Application.platform == RuntimePlatform.Android)
            {
                googlePlayPanel.gameObject.SetActive(true);
                _socialLoginButton = googlePlayLoginButton;
            }
            else
            {
                gameCenterPanel.gameObject.SetActive(true);
                _socialLoginButton = gameCenterLoginButton;
            }

            // Unity null check on the chosen serialized button; the click listener is added only
            // when it is assigned.
            if (_socialLoginButton)
            {
                _socialLoginButton.button.AddClickListener(HandleSocialButton);
            }

            // The achievements panel starts hidden and is shown later by
            // UpdateGooglePlayAchievementsButton. Its click listener is attached only when the
            // feature flag is on.
            googlePlayAchievementsPanel.gameObject.SetActive(false);
            if(_featureFlags.googlePlayAchievementsButton)
            {
                googlePlayAchievementsButton.AddClickListener(HandleGooglePlayAchievementsButton);
            }

            // Sets the first labels right away instead of waiting for the first Update.
            UpdateTextsInSocialLoginButtons();
        }

        /// <summary>
        /// LoggedOut or None starts a login and disables the button until Update sees a state other
        /// than LoggingIn. When LoggedIn, Android logs out and other platforms open Unity's
        /// achievements UI. Any other state does nothing.
        /// </summary>
        private void HandleSocialButton()
        {
            LoginState state = _socialIdentityService.LoginState;

            if (state == LoginState.LoggedOut || state == LoginState.None)
            {
                _socialIdentityService.Login();
                _socialLoginButton.button.interactable = false;
            }
            else if (state == LoginState.LoggedIn)
            {
                if (Application.platform == RuntimePlatform.Android)
                {
                    _socialIdentityService.Logout();
                }
                else
                {
                    Social.ShowAchievementsUI();
                }
            }
        }

        private void UpdateTextsInSocialLoginButtons()
        {
            // The info text is reset on every call and is only cleared or replaced in the
            // logged-in cases below.
            socialLoginInfoLabel.text = L.Format(LocaKeys.SETTINGS_login_to_save);
            LoginState state = _socialIdentityService.LoginState;
            // Disabled only while a login is in progress.
            _socialLoginButton.button.interactable = !(state == LoginState.LoggingIn);
            if (state == LoginState.LoggedIn)
            {
                if (Application.platform == RuntimePlatform.Android)
                {
                    _socialLoginButton.label.text = L.Format(LocaKeys.SETTINGS_logout);
                    socialLoginInfoLabel.text = string.Empty;
                }
                else
                {
                    _socialLoginButton.label.text = L.Format(LocaKeys.SETTINGS_achievements_button);
                    socialLoginInfoLabel.text = L.Format(LocaKeys.SETTINGS_ios_game_center_how_to_logout);
                }
            }
            else if (state == LoginState.LoggingIn)
            {
                _socialLoginButton.label.text = L.Format(LocaKeys.SETTINGS_logging_in);
            }
            else
            {
                _socialLoginButton.label.text = L.Format(LocaKeys.SETTINGS_login);
            }

            UpdateGooglePlayAchievementsButton();
        }

        private void UpdateGooglePlayAchievementsButton()
        {
            // Shown only on Android, while logged in and with the googlePlayAchievementsButton
            // flag on. For example, logging out on Android hides it on the next Update.
            bool showGooglePlayAchievementsButton = Application.platform == RuntimePlatform.Android && _socialIdentityService.LoginState == LoginState.LoggedIn && _featureFlags.googlePlayAchievementsButton;
            googlePlayAchievementsPanel.gameObject.SetActive(showGooglePlayAchievementsButton);
        }

        private void HandleGooglePlayAchievementsButton()
        {
            Social.ShowAchievementsUI();
        }

        private void SetupFacebookLogin()
        {
            _facebookUIDataProvider = new FacebookUIDataProvider(_facebookService, _facebookModel, _userDataModel, default(FacebookUIScoreData));
            facebookPanel.Configure(_facebookUIDataProvider);

            // Sets the first bonus state, then evaluates it again on every Facebook login or
            // logout through HandleFacebookStateChange.
            UpdateFacebookConnectionBonusState();
            _facebookService.LoginCompleteSignal.AddListener(HandleFacebookStateChange);
            _facebookService.LogoutCompleteSignal.AddListener(HandleFacebookStateChange);

            foreach (ImageCacheSpriteBehaviour item in imageCacheSprites)
            {
                item.Configure(_imageCacheService);
            }
        }

        private void UpdateFacebookConnectionBonusState()
        {
            var isBonusAvailable = _commandFactory.Get<IsFacebookConnectBonusAvailableCommand>().Execute();
            // Passes the configured reward amount together with the availability reported by
            // IsFacebookConnectBonusAvailableCommand.
            facebookPanel.SetFacebookConnectionBonusState(
                _configService.GetConfig<GeneralConfig>().facebookConnectionBonusConfig.rewardAmount,
                isBonusAvailable );
        }

        private void HandleFacebookStateChange()
        {
            UpdateFacebookConnectionBonusState();
        }

        /// <summary>
        /// Removes the Facebook listeners added in SetupFacebookLogin; they stay attached while the
        /// object is only disabled.
        /// </summary>
        protected void OnDestroy()
        {
            _facebookService.LoginCompleteSignal.RemoveListener(HandleFacebookStateChange);
            _facebookService.LogoutCompleteSignal.RemoveListener(HandleFacebookStateChange);
        }

        private void SetupSoundButtons()
        {
            UpdateMusicButton();
            UpdateSfxButton();

            musicButton.AddClickListener(HandleMusicButton);
            sfxButton.AddClickListener(HandleSfxButton);
        }

        private void HandleMusicButton()
        {
            // Flips the current setting and then reads it back for the icons, so the icons follow
            // the engine's state rather than a local copy.
            _audioEngine.ToggleMusicVolume(!_audioEngine.IsMusicOn(),0);
            UpdateMusicButton();
        }

        private void HandleSfxButton()
        {
            _audioEngine.ToggleSfxVolume(!_audioEngine.IsSfxOn(),0);
            UpdateSfxButton();
        }

        private void UpdateMusicButton()
        {
            bool isOn = _audioEngine.IsMusicOn();
            // Exactly one of the two icons is enabled at a time.
            musicButtonOnIcon.enabled = isOn;
            musicButtonOffIcon.enabled = !isOn;
        }

        private void UpdateSfxButton()
        {
            bool isOn = _audioEngine.IsSfxOn();
            sfxButtonOnIcon.enabled = isOn;
            sfxButtonOffIcon.enabled = !isOn;
        }
        #endregion

        public void SetupBuildInfo()
        {
            var buildInfo = Versioning.BuildInfo.Load();
            // Version and user id are filled on every platform. The build date label stays hidden
            // except in the CI environment.
            buildVersionLabel.text = L.Format(LocaKeys.SETTINGS_version, buildInfo.GetBuildNumberString());
            userIdLabel.text = L.Format(LocaKeys.SETTINGS_sbs_user_id, Alsanor.Services.SBS.Authentication.GetUserContext().user_id );

            buildDateLabel.gameObject.SetActive(false);
            if (SbsEnvironment.CurrentEnvironment == SbsEnvironment.Environment.CI)
            {
                buildDateLabel.gameObject.SetActive(true);
                buildDateLabel.text = $"CI_BuildDate: {buildInfo.buildDate}";
            }
        }

#region CI Functions
        /// <summary>
        /// Because of ConditionalAttribute, calls to these methods are kept only where
        /// SPIRIT_BUBBLES_CI is defined. Each one reuses the matching button handler.
        /// </summary>
        [System.Diagnostics.Conditional("SPIRIT_BUBBLES_CI")]
        public void CI_OpenNotificationSettings()
        {
            HandleNotificationSettingsButton();
        }

        [System.Diagnostics.Conditional("SPIRIT_BUBBLES_CI")]
        public void CI_OpenLanguageSettings()
        {
            HandleLanguageButton();
        }

        [System.Diagnostics.Conditional("SPIRIT_BUBBLES_CI")]
        public void CI_OpenCredits()
        {
            HandleCreditsButton();
        }
        #endregion
    }
}

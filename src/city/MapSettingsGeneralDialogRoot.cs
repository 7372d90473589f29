/*
 * Drives the general settings dialog. Configure wires the settings, credits and language buttons,
 * the help panel, the build labels, the platform login button and the Facebook panel, and it must
 * run before the per-frame Update reads the login button. Each button opens a child modal through
 * a command coroutine, and tapping empty space in that modal closes this dialog too. Facebook
 * login and logout signals recompute the connection bonus, and OnDestroy removes those listeners.
 * The login button's label and its tap action both follow the social identity service's
 * LoginState, which is read again every frame.
 */
using DG.Tweening;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using fenlevio.application;
using fenlevio.foundation;
using fenlevio.gameplay;
using static fenlevio.application.FacebookService;
using DG.Tweening.Plugins.Options;
using Object = UnityEngine.Object;
using Alsanor.Utils;
using Versioning;
using static Alsanor.Services.SBS;
using Input = UnityEngine.Input;

namespace fenlevio.city
{
    public class MapSettingsGeneralDialogRoot : BaseMapSettingsDialogRoot
    {
        #region public member

        [Header ("Social general")] public TextMeshProUGUI socialLoginInfoLabel;
        
        [Header ("Google Play")] public Transform googlePlayPanel;
        public MapSettingsSocialLoginButton googlePlayLoginButton;
        public Transform googlePlayAchievementsPanel;
        public Button googlePlayAchievementsButton;

        [Header ("Game Center")] public Transform gameCenterPanel;
        public MapSettingsSocialLoginButton gameCenterLoginButton;
        

        [Header ("Facebook")] public List<ImageCacheSpriteBehaviour> imageCacheSprites;
        public FacebookPanel facebookPanel;

        [Header ("Helpshift")] public RectTransform helpshiftPanel;
        public Button helpshiftHelpButton;
        public HelpshiftNotificationBadge helpshiftNotificationBadge;

        [Header ("Other Buttons")] public Button settingsButton;
        public Button creditsButton;
        public Button languageButton;
        public Text languageButtonLabel;

        [Header ("Version and SBS")] public TextMeshProUGUI versionLabel;
        public TextMeshProUGUI userIdLabel;
        public TextMeshProUGUI buildTimeLabel;
        
        #endregion

        #region private members

        [Inject] protected CommandFactory _commandFactory;
        [Inject] protected IHelpshiftService _helpshiftService;
        [Inject] protected ISocialIdentityService _socialIdentityService;
        [Inject] protected IImageCacheService _imageCacheService;
        [Inject] protected FeatureFlags _featureFlags;
        [Inject] protected IFacebookService _facebookService;
        [Inject] protected ConfigService _configService;

        /// <summary>
        /// Holds either the Google Play button or the Game Center button, chosen by platform in
        /// SetupSocialLogin. It stays null until then, and the click handler and the text updates
        /// all go through it.
        /// </summary>
        private MapSettingsSocialLoginButton _socialLoginButton;
        private FacebookUIDataProvider _facebookUIDataProvider;

        #endregion

        /// <summary>
        /// The Facebook bonus state is computed once here and afterwards only on a Facebook login
        /// or logout. Other changes to bonus eligibility therefore do not reach the panel while
        /// this dialog lives.
        /// </summary>
        public void Configure (FacebookUIDataProvider facebookUIDataProvider)
        {
            settingsButton.AddClickListener (HandleSettingsButton);
            languageButton.AddClickListener (HandleLanguageButton);
            creditsButton.AddClickListener (HandleCreditsButton);
            SetupHelpshift ();
            UpdateLanguageButton ();
            SetupBuildInfo ();
            SetupSocialLogin();
            _facebookUIDataProvider = facebookUIDataProvider;
            facebookPanel.Configure (_facebookUIDataProvider);
            UpdateFacebookConnectionBonusState();
            _facebookService.LoginCompleteSignal.AddListener (HandleFacebookStateChange);
            _facebookService.LogoutCompleteSignal.AddListener (HandleFacebookStateChange);
            
            foreach (var sprite in imageCacheSprites)
            {
                sprite.Configure (_imageCacheService);
            }
        }

        private void HandleSettingsButton()
        {
            StartCoroutine (HandleSettingsButtonRoutine());
        }

        /// <summary>
        /// Opens the advanced settings modal with no setup callback. The result callback checks how
        /// the user left it: only an empty-space tap closes this dialog as well, so any other exit
        /// returns to the general settings.
        /// </summary>
        private IEnumerator HandleSettingsButtonRoutine()
        {
            var dialogCommand = _commandFactory.Get<ShowModalDialogCommand<MapSettingsAdvancedDialogRoot, Action>>();
            yield return dialogCommand.ExecuteAsync (null, resultRoot =>
            {
                if (dialogCommand.UserAction == Action.EmptySpaceTapped)
                {
                    Dismiss (Action.EmptySpaceTapped);
                }
            });
        }

        private void HandleLanguageButton()
        {
            StartCoroutine (HandleLanguageButtonRoutine());
        }

        /// <summary>
        /// The setup callback passes the supported languages and the preferred language into the
        /// language modal before it is shown.
        /// </summary>
        private IEnumerator HandleLanguageButtonRoutine()
        {
            var dialogCommand = _commandFactory.Get<ShowModalDialogCommand<MapSettingsLanguageDialogRoot, Action>>();
            yield return dialogCommand.ExecuteAsync (rootToBeDisplayed =>
            {
                rootToBeDisplayed.Configure (LocalizationConstants.supportedLanguages, LocalizationService.Instance.PreferredLanguage);
            }, resultRoot =>
            {
                // An empty-space tap closes this dialog through DismissOnResume rather than
                // Dismiss. Any other exit means the language may have changed, so the language
                // label and the localized build labels are rebuilt.
                if (dialogCommand.UserAction == Action.EmptySpaceTapped)
                {
                    DismissOnResume (Action.EmptySpaceTapped);
                }
                else
                {
                    UpdateLanguageButton();
                    SetupBuildInfo();
                }
            });
        }

        private void HandleCreditsButton()
        {
            StartCoroutine(HandleCreditsButtonRoutine());
        }

        private IEnumerator HandleCreditsButtonRoutine()
        {
            var dialogCommand = _commandFactory.Get<ShowModalDialogCommand<MapSettingsCreditsDialogRoot, Action>>();
            yield return dialogCommand.ExecuteAsync(null, resultRoot =>
            {
                if (dialogCommand.UserAction == Action.EmptySpaceTapped)
                {
                    Dismiss(Action.EmptySpaceTapped);
                }
            });
        }

        /// <summary>
        /// Runs the bonus command with isCityStartup false to learn whether the Facebook connection
        /// bonus is available. The panel then shows that state together with the reward amount from
        /// GeneralConfig.
        /// </summary>
        private void UpdateFacebookConnectionBonusState()
        {
            var isFacebookConnectBonusAvailable = _commandFactory
                .Get<IsFacebookConnectBonusAvailableCommand> ()
                .Execute (isCityStartup: false);
            facebookPanel.SetFacebookConnectionBonusState (
                amount: _configService.GetConfig<GeneralConfig>().facebookConnectionBonusConfig.rewardAmount, 
                isFacebookConnectionBonusEnable: isFacebookConnectBonusAvailable);
        }

        private void HandleFacebookStateChange()
        {
            UpdateFacebookConnectionBonusState();
        }
        
        /// <summary>
        /// Base cleanup runs first. Then the two Facebook handlers added in Configure are detached,
        /// so the service no longer calls into a destroyed dialog.
        /// </summary>
        protected override void OnDestroy ()
        {
            base.OnDestroy();
            _facebookService.LoginCompleteSignal.RemoveListener (HandleFacebookStateChange);
            _facebookService.LogoutCompleteSignal.RemoveListener (HandleFacebookStateChange);
        }

        private void SetupHelpshift()
        {
            // The panel's visibility and the button wiring both follow the helpshift flag. With
            // the flag off, the button gets no listener.
            helpshiftPanel.gameObject.SetActive (_featureFlags.helpshift);
            if (_featureFlags.helpshift)
            {
                helpshiftNotificationBadge.Setup(_helpshiftService);
                helpshiftHelpButton.AddClickListener (() =>
                {
                    _helpshiftService.ShowFAQ();
                });
            }
        }

        private void UpdateLanguageButton()
        {
            var currentLanguage = LocalizationService.GetCurrentLanguage();
            languageButtonLabel.text = L.Format(LocaKeys.SETTINGS_language_button_prefix) + " " + LocalizationConstants.LanguageKeyToFullName(currentLanguage);
        }

        /// <summary>
        /// Android shows the Google Play panel, and every other platform, the editor included,
        /// shows Game Center. Both panels are hidden first, so exactly one of them ends up active.
        /// </summary>
        private void SetupSocialLogin()
        {
            googlePlayPanel.gameObject.SetActive (false);
            gameCenterPanel.gameObject.SetActive (false);
            if (Application.platform == RuntimePlatform.Android)
            {
                googlePlayPanel.gameObject.SetActive (true);
                _socialLoginButton = googlePlayLoginButton;
            }
            else
            {
                gameCenterPanel.gameObject.SetActive (true);
                _socialLoginButton = gameCenterLoginButton;
            }

            // Unity's implicit bool check skips the wiring when the chosen button reference is
            // unassigned or destroyed.
            if (_socialLoginButton)
            {
                _socialLoginButton.button.AddClickListener (HandleSocialButton);
            }
            
            // The achievements panel starts hidden. UpdateGooglePlayAchievementsButton shows it
            // from the per-frame update once its conditions hold.
            googlePlayAchievementsPanel.gameObject.SetActive (false);
            if (_featureFlags.googlePlayAchievementsButton)
            {
                googlePlayAchievementsButton.AddClickListener (HandleGooglePlayAchievementsButton);
            }
        }

        /// <summary>
        /// Maps a tap to the current login state. A logged-out or None state starts a login and
        /// disables the button; the next frame's update re-enables it unless the state is then
        /// LoggingIn. When logged in, Android logs out while other platforms open the achievements
        /// UI. Every other state does nothing.
        /// </summary>
        private void HandleSocialButton()
        {
            var currentState = _socialIdentityService.LoginState;
            switch (currentState)
            {
                case LoginState.LoggedOut:
                case LoginState.None:
                    _socialIdentityService.Login();
                    _socialLoginButton.button.interactable = false;
                    break;
                // This guarded case must stay above the plain LoggedIn case, which catches every
                // non-Android platform.
                case LoginState.LoggedIn when Application.platform == RuntimePlatform.Android:
                    _socialIdentityService.Logout();
                    break;
                case LoginState.LoggedIn:
                    Social.ShowAchievementsUI();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// The login state can change outside this dialog, so the texts are recomputed every frame
        /// rather than only on events.
        /// </summary>
        private void Update()
        {
            UpdateTextsInSocialLoginButtons();
        }

        private void OnEnable()
        {
            if (_socialIdentityService != null) // wait for GameContainer's Awake before using the service.
                UpdateTextsInSocialLoginButtons();
        }

        /// <summary>
        /// Starts from the default hint text and overwrites it per state. The interactable rule
        /// locks the button only while a login is in progress. Example: on Android in the LoggedIn
        /// state, the button shows the logout label and the hint is cleared. On any other platform
        /// in that state, it shows the achievements label and the how-to-logout hint.
        /// </summary>
        private void UpdateTextsInSocialLoginButtons()
        {
            this.socialLoginInfoLabel.text = L.Format (LocaKeys.SETTINGS_login_to_save);
            
            var currentState = _socialIdentityService.LoginState;
            _socialLoginButton.button.interactable = currentState != LoginState.LoggingIn;
            switch (currentState)
            {
                case LoginState.LoggedIn when Application.platform == RuntimePlatform.Android:
                    _socialLoginButton.label.text = L.Format (LocaKeys.SETTINGS_logout);
                    this.socialLoginInfoLabel.text = string.Empty;
                    break;
                case LoginState.LoggedIn:
                    _socialLoginButton.label.text = L.Format (LocaKeys.SETTINGS_achievements_button);
                    this.socialLoginInfoLabel.text = L.Format (LocaKeys.SETTINGS_ios_game_center_how_to_logout);
                    break;
                case LoginState.LoggingIn:
                    _socialLoginButton.label.text = L.Format (LocaKeys.SETTINGS_logging_in);
                    break;
                default:
                    _socialLoginButton.label.text = L.Format (LocaKeys.SETTINGS_login);
                    break;
            }
            UpdateGooglePlayAchievementsButton();
        }

        /// <summary>
        /// All three conditions must hold: Android, a logged-in state and the feature flag.
        /// Otherwise the panel is hidden, including right after a logout.
        /// </summary>
        private void UpdateGooglePlayAchievementsButton()
        {
            var shouldShowAchievementsButton = 
                Application.platform == RuntimePlatform.Android && 
                _socialIdentityService.LoginState == LoginState.LoggedIn &&
                _featureFlags.googlePlayAchievementsButton;
            googlePlayAchievementsPanel.gameObject.SetActive(shouldShowAchievementsButton);
        }

        private void HandleGooglePlayAchievementsButton()
        {
            Social.ShowAchievementsUI();
        }

        /// <summary>
        /// Rerun after a language change so the version and user id strings pick up the new
        /// language. The build date label is shown only in the staging environment.
        /// </summary>
        public void SetupBuildInfo()
        {
            BuildInfo buildInfo = BuildInfo.Load ();

            versionLabel.text = L.Format(LocaKeys.SETTINGS_version, buildInfo.GetBuildNumberString ());
            userIdLabel.text = L.Format(LocaKeys.SETTINGS_sbs_user_id, Authentication.GetUserContext().user_id);
            buildTimeLabel.gameObject.SetActive (false);
            if (SbsEnvironment.CurrentEnvironment == SbsEnvironment.Environment.STAGING)
            {
                buildTimeLabel.gameObject.SetActive (true);
                buildTimeLabel.text = "CI_BuildDate: " + buildInfo.buildDate;
            }
        }
    }
}

/*
 * Registers the device's push token with the Pushy backend and sends social pushes to other users
 * through it. Init builds the PushyService, asks the token getter for a token and subscribes to
 * language changes. A new token and each language change both call Register, which starts one
 * RegisterRoutine at a time. The routine waits until SBS is initialized and the user is
 * authenticated. It then registers the user id, the token, the current language and the tags the
 * user has not opted out of.
 */
using System.Collections;
using System.Collections.Generic;
using Alsanor.Core.Storage;
using Alsanor.Coroutines;
using Alsanor.Pushy;
using Alsanor.Pushy.Storage;
using Alsanor.Services;
using static Alsanor.Services.SBS;
using UnityEngine;
using fenlevio.application;

namespace fenlevio.application {

    public class MockPushTokenGetter : IPushTokenGetter {
        public MockPushTokenGetter() {
        }

        public void RequestToken(System.Action<string> updateTokenAction) {
            // Reports no token by calling the callback synchronously with null.
            updateTokenAction.Invoke(null);
        }
    }

    public class SocialPushConstants {
        public class Tags {
            public const string SOCIAL = "social";
            public const string TOURNAMENT = "tournament";
        }
        public class NotificationTemplates {
            public const string COMPETITION_X_KNOCKED_YOU_OUT_OF_TOP_TEN = "out_of_ten";
        }
        public class NotificationArguments {
            public const string USERNAME = "username";
        }
    }

    public class SocialPushService : MonoBehaviour, ISocialPushService {
        [Inject]
        protected IUserSettingsService _userSettingsService;

        string pushToken;
        PushyService pushyService;
        IPushTokenGetter _pushTokenGetter;

        public void Init() {
            SBDebug.AddBreadcrumb("Initializing Social Push Service");
            this.pushyService = new PushyService(SBS.Networking, SBS.Authentication, new PlayerPrefsStorage());
            // The getter can call UpdateToken before RequestToken returns, so pushyService must
            // already exist. Register returns without registering while the token is null or
            // empty.
            _pushTokenGetter = new MockPushTokenGetter();
            _pushTokenGetter.RequestToken(this.UpdateToken);

            LocalizationService.languageChangedSignal.AddListener(UpdateLanguage);
        }

        public void UpdateLanguage() {
            Register();
        }

        public void Send(string receiverSbsUserId, string templateId) {
            Send(receiverSbsUserId, templateId, new Dictionary<string, string>());
        }

        /// <summary>
        /// Needs Init to have run, since pushyService is only created there. When the user is not
        /// authenticated, the push is dropped with a warning and not retried.
        /// </summary>
        public void Send(string receiverSbsUserId, string templateId, Dictionary<string, string> vars) {
            SBDebug.AddBreadcrumb("Sending Social Push");
            if (SBS.Authentication.IsAuthenticated()) {
                pushyService.Send(receiverSbsUserId, templateId, vars, 10);
            } else {
                SBDebug.LogWarning("Attempting to send social push notification when not authenticated with SBS");
            }
        }

        private List<string> GetTags() {
            List<string> tags = new List<string>();

            // A tag is added unless the user opted out of that reason. Opting out of both gives an
            // empty tag array.
            if (!_userSettingsService.GetNotificationOptOutFor(NotificationReason.Social)) { tags.Add(SocialPushConstants.Tags.SOCIAL); }
            if (!_userSettingsService.GetNotificationOptOutFor(NotificationReason.Tournament)) { tags.Add(SocialPushConstants.Tags.TOURNAMENT); }

            return tags;
        }

        /// <summary>
        /// Set while RegisterRoutine runs, so overlapping Register calls don't start a second
        /// routine. A call that arrives during a run is dropped, not queued.
        /// </summary>
        bool _registering = false;

        void UpdateToken(string token) {
            pushToken = token; Register();
        }

        void Register() {
            if (string.IsNullOrEmpty(pushToken) || _registering) return;
            StartCoroutine(RegisterRoutine());
        }

        IEnumerator RegisterRoutine() {
            _registering = true;
            var waitForOneSecond = new ReusableWaitForSecondsRealtime(1);

            // Polls once a second until SBS is ready and the user is authenticated. Language, user
            // id and tags are read only after that, so they reflect the state at that moment.
            while (!SBS.IsInitialized || !Authentication.IsAuthenticated()) {
                yield return waitForOneSecond;
            }

            var language = LocalizationService.GetCurrentLanguage().ToString();
            var userId = Authentication.GetUserContext().user_id;

            var tags = GetTags();

            var result = pushyService.Register(userId, pushToken, language, tags.ToArray(), 10);
            // Failures are logged, not thrown. A failed or null result logs a warning and an
            // exception goes to LogError. The flag is cleared after the wrapped routine, so a
            // later token or language change can register again.
            yield return Coroutines.Catch(
                Coroutines.ContinueWith<PushyRegisterResult>(
                    result,
                    (r) => {
                        if (r != null) {
                            if (r.IsSuccess) {
                                SBDebug.AddBreadcrumb("Finished registering Social Push Service");
                            } else {
                                SBDebug.LogWarning(r.ErrorMessage);
                            }
                        } else {
                            SBDebug.LogWarning("Attempted to register with pushy and got a null result");
                        }
                    }
                ),
                (ex) => { SBDebug.LogError(ex, (string)null); }
            );
            _registering = false;
        }
    }
}

/*
 * Keeps per-device user settings, notification opt-outs and GDPR ad consent, in one serialized
 * object stored as JSON under a single PlayerPrefs key. Init loads that object and must run before
 * any getter or setter, since they all read it. Each setter writes the whole object back
 * immediately.
 */
using System.Collections.Generic;
using FyberPlugin;
using UnityEngine;
using Alsanor.LitJSON;

namespace fenlevio.application {
    public class UserSettingsService : IUserSettingsService, IInjectable {
        public static bool GDPR_CONSENT_DEFAULT = true;
    
        [System.Serializable]
        public  class UserSettingsSerialized {
            /// <summary>
            /// Keyed by the NotificationReason name, compared ordinally; a reason with no entry
            /// counts as not opted out.
            /// </summary>
            public Dictionary<string, bool>     notificationOptOuts = new Dictionary<string, bool>(System.StringComparer.Ordinal);
            /// <summary>
            /// Consent defaults to given, while the Fyber setup flag stays false until
            /// SetGDPRAdConsent runs.
            /// </summary>
            public bool                         hasGivenGDPRAdConsent = true;
            public bool hasSetupFyberGDPRAdConsent = false;
        }

        private UserSettingsSerialized _userSettings;

        private const string      PLAYER_PREFS_USER_SETTINGS = "PLAYER_PREFS_USER_SETTINGS";

        public UserSettingsService() {}

        public void Init() {
            Load();
        }
        
        public bool GetNotificationOptOutFor(NotificationReason reason)
        {
            string type = reason.ToString();
            return _userSettings.notificationOptOuts.ContainsKey(type) && _userSettings.notificationOptOuts[type];
        }
        
        public void SetNotificationOptOutFor(NotificationReason reason, bool status)
        {
            string type = reason.ToString();
            _userSettings.notificationOptOuts[type] = status;
            Save();
        }

        public bool GetGDPRAdConsent()
        {
            return _userSettings.hasGivenGDPRAdConsent;
        }
        
        /// <summary>
        /// Records the choice, marks Fyber consent as set up, passes the value to the Fyber SDK and
        /// saves, so later loads report HasSetupFyberGDPRAdConsent as true.
        /// </summary>
        public void SetGDPRAdConsent(bool hasGivenConsent)
        {
            _userSettings.hasGivenGDPRAdConsent = hasGivenConsent;
            _userSettings.hasSetupFyberGDPRAdConsent = true;
            User.SetGdprConsent(hasGivenConsent);
            SBDebug.AddBreadcrumb("Fyber update consent to: " + hasGivenConsent);
            Save();
        }
        
        public bool HasSetupFyberGDPRAdConsent()
        {
            return _userSettings.hasSetupFyberGDPRAdConsent;
        }

        /// <summary>
        /// Falls back to default settings whenever the stored JSON maps to null.
        /// </summary>
        private void Load() {
            string serialized = PlayerPrefs.GetString(PLAYER_PREFS_USER_SETTINGS);
            _userSettings = JsonMapper.ToObject<UserSettingsSerialized>(serialized);

            if (_userSettings == null) {
                _userSettings = new UserSettingsSerialized();
            }
        }

        /// <summary>
        /// Skips writing when nothing has been loaded; otherwise flushes PlayerPrefs so the change
        /// persists at once.
        /// </summary>
        private void Save() {
            if (_userSettings != null) {
                string serialized = JsonMapper.ToJson(_userSettings);
                PlayerPrefs.SetString(PLAYER_PREFS_USER_SETTINGS, serialized);
                PlayerPrefs.Save();
            }
        }
    }
}

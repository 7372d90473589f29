// Stand-in for the maker's terms and privacy consent service (Alsanor.Legal): the accepted terms version is kept in PlayerPrefs; no consent server to fetch from.
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Alsanor.Legal
{
    public static class Terms
    {
        private const string AcceptedVersionKey = "Alsanor.Legal.Terms.AcceptedVersion";

        /// <summary>
        /// True once this version, or a later one, has been accepted on this device; a new player has accepted none.
        /// </summary>
        public static bool HasAccepted(long version)
        {
            long accepted;
            return long.TryParse(PlayerPrefs.GetString(AcceptedVersionKey, null), NumberStyles.Integer, CultureInfo.InvariantCulture, out accepted)
                && accepted >= version;
        }

        /// <summary>
        /// No consent server: there are no newer terms to fetch.
        /// </summary>
        public static bool FetchState()
        {
            return false;
        }

        public static void OnAccepted(long version)
        {
            PlayerPrefs.SetString(AcceptedVersionKey, version.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Forgets the accepted version, so the popup shows again.
        /// </summary>
        public static void DebugReset()
        {
            PlayerPrefs.DeleteKey(AcceptedVersionKey);
        }
    }

    /// <summary>
    /// Texts of the terms popup: looked up in the JSON of the current language given to Initialize.
    /// </summary>
    public static class TermsLocalisation
    {
        private static Dictionary<string, string> _texts = new Dictionary<string, string>();

        public static void Initialize(string language, string termsLink, string policyLink,
            Dictionary<string, string> localizationJsons)
        {
            _texts = new Dictionary<string, string>();
            string json;
            if (localizationJsons != null && localizationJsons.TryGetValue(language, out json) && !string.IsNullOrEmpty(json))
            {
                var parsed = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, string>>(json);
                if (parsed != null)
                {
                    _texts = parsed;
                }
            }
            _texts["terms_link"] = termsLink;
            _texts["policy_link"] = policyLink;
        }

        public static void Unload()
        {
            _texts = new Dictionary<string, string>();
        }

        /// <summary>
        /// The text for the key, or the key itself when there is none.
        /// </summary>
        public static string GetLocalization(string key)
        {
            string text;
            return _texts.TryGetValue(key, out text) ? text : key;
        }
    }
}

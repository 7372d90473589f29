// Stand-in for the maker's terms and privacy consent service (Alsanor.Legal): the terms count as accepted, nothing to fetch.
using System.Collections.Generic;

namespace Alsanor.Legal
{
    public static class Terms
    {
        /// <summary>
        /// No consent server: every terms version counts as accepted, so no popup is required.
        /// </summary>
        public static bool HasAccepted(long version)
        {
            return true;
        }

        /// <summary>
        /// Nothing to fetch.
        /// </summary>
        public static bool FetchState()
        {
            return false;
        }

        public static void OnAccepted(long version)
        {
        }

        public static void DebugReset()
        {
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

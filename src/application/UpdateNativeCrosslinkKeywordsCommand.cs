/*
 * Builds five "prefix:value" keywords describing language, device type, OS, platform and
 * environment, and passes them to the native crosslink service. The service matches them against
 * manifest entries' required and exclusionary keywords. A change in the set discards the loaded
 * crosslinks.
 */
using Alsanor.Core.DeviceInfo;
using System.Collections.Generic;
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.application
{
    public class UpdateNativeCrosslinkKeywordsCommand : BaseCommand
    {
        [Inject]
        protected INativeCrosslinkService _nativeCrosslinkService;

        public void Execute()
        {
            List<string> keywords = new List<string>();
            keywords.Add(CreateLanguageKeyword());
            keywords.Add(CreateDeviceKeyword());
            keywords.Add(CreateOSKeyword());
            keywords.Add(CreatePlatformKeyword());
            keywords.Add(CreateEnvironmentKeyword());
            _nativeCrosslinkService.UpdateKeywords(keywords);
        }

        /// <summary>
        /// Uses the crosslink code for the current language. When the language has no entry in the
        /// code map, it logs a warning and uses the default language's code instead.
        /// </summary>
        private static string CreateLanguageKeyword()
        {
            string keyword = "language:";
            var currentLanguage = LocalizationService.GetCurrentLanguage();
            if (LocalizationConstants.nativeCrosslinksCodeForLanguage.ContainsKey(currentLanguage))
            {
                keyword += LocalizationConstants.nativeCrosslinksCodeForLanguage[currentLanguage];
            }
            else
            {
                SBDebug.LogWarning("Missing Language code in dictionary", currentLanguage.ToString());
                keyword += LocalizationConstants.nativeCrosslinksCodeForLanguage[LocalizationConstants.DEFAULT_LANGUAGE];
            }

            return keyword;
        }

        private static string CreateDeviceKeyword()
        {
            return "device:" + DeviceInfo.type.ToString();
        }

        private static string CreateOSKeyword()
        {
            // The OS keyword takes the full operating system string Unity reports, so a manifest
            // entry must match that exact text.
            return "os:" + SystemInfo.operatingSystem;
        }

        private static string CreatePlatformKeyword()
        {
            // Uses the RuntimePlatform enum name, for example "platform:Android".
            return "platform:" + Application.platform;
        }

        private static string CreateEnvironmentKeyword()
        {
            return "env:" + SbsEnvironment.CurrentEnvironment.ToString();
        }


    }
}

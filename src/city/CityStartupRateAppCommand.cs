/*
 * Decides after a gameplay result whether to show the rate-me dialog and waits for it if shown.
 * The dialog needs a completed objective, the configured rate-me conditions checked against local
 * history, progress and time, and a minimum OS version. The OS check allows the dialog on other
 * platforms, on unparsable versions and on errors.
 */
using System;
using System.Collections;
using UnityEngine;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
    public class CityStartupRateAppCommand : BaseAsyncCommand
    {
        [Inject] protected UserDataModel _userDataModel = null;
        [Inject] protected ConfigService _configService = null;
        [Inject] protected IDateTimeService _dateTimeService = null;

        public Coroutine ExecuteAsync(GameplayResultsParameters gameplayResultsParameters)
        {
            return StartCoroutine(Run(gameplayResultsParameters));
        }

        private IEnumerator Run(GameplayResultsParameters gameplayResultsParameters)
        {
            bool shouldShowRateMeDialog = CalculateShouldShowRateMeDialog(gameplayResultsParameters);
            if (shouldShowRateMeDialog)
            {
                yield return _commandFactory.Get<ShowRateMeDialogCommand>().ExecuteAsync();
            }
        }

        private bool CalculateShouldShowRateMeDialog(GameplayResultsParameters gameplayResultsParameters)
        {
            // Defaults to false, so null parameters or an incomplete objective return false
            // without reading any config.
            bool conditionsSatisfied = false;

            //  Test if conditions for showing the dialog are all satisfied
            if (null != gameplayResultsParameters && gameplayResultsParameters.isObjectiveComplete)
            {
                RateMeConditions rateMeConfig = _configService.GetConfig<GeneralConfig>().rateMe;
                LocalHistorySerialized localHistory = LocalHistory.Instance;
                RateMeConditionsCalculator conditionsCalculator = new RateMeConditionsCalculator(
                    rateMeConfig, localHistory, _userDataModel.GetProgress(), _dateTimeService
                );

                bool osConditionSatisfied = CalculateIsMinOSSatisfied(rateMeConfig);
                // If the OS check fails, AreConditionsSatisfied is never read because the &&
                // short-circuits.
                conditionsSatisfied = osConditionSatisfied && conditionsCalculator.AreConditionsSatisfied;
            }

            return conditionsSatisfied;
        }

        private bool CalculateIsMinOSSatisfied(RateMeConditions rateMeConfig)
        {
            try {
                if (UnityEngine.Application.platform == RuntimePlatform.Android) {
                    int sdkVersion = GetAndroidSDKLevel();
                    // An SDK level of zero or below does not block. With a minimum of 21, level 19
                    // is blocked and 21 and above pass.
                    if (sdkVersion > 0 && sdkVersion < rateMeConfig.minAndroidSdkVersion) {
                        return false;
                    }
                } else if (UnityEngine.Application.platform == RuntimePlatform.IPhonePlayer) {
                    string osVersion = GetIOSVersion();
                    // A version such as 14.2 splits into major 14 and minor 2. With a minimum of
                    // 14.5 the majors tie and the minor is lower, so the dialog is blocked, while
                    // 15.0 passes on its major alone. Fewer than two segments or non-numeric parts
                    // skip the check.
                    string[] osVersionSegments = osVersion.Split('.');
                    int majorVersion, minorVersion;
                    if (osVersionSegments.Length >= 2 && int.TryParse(osVersionSegments[0], out majorVersion) &&
                        int.TryParse(osVersionSegments[1], out minorVersion)) {
                        if (majorVersion < rateMeConfig.minIOSMajorVersion) {
                            return false;
                        }
                        if (majorVersion == rateMeConfig.minIOSMajorVersion &&
                            minorVersion < rateMeConfig.minIOSMinorVersion) {
                            return false;
                        }
                    }
                }
            } catch (Exception e) {
                // Any exception while reading the OS version is logged and the method still
                // returns true, leaving the decision to the other conditions.
                SBDebug.LogError(e, "Error calculating OS condition for rate me");
            }
            return true;
        }

        private static int GetAndroidSDKLevel()
        {
            // Reads the static int field SDK_INT of android.os.Build.VERSION through JNI.
            IntPtr versionClass = AndroidJNI.FindClass("android/os/Build$VERSION");
            IntPtr sdkFieldId = AndroidJNI.GetStaticFieldID(versionClass, "SDK_INT", "I");
            int sdk = AndroidJNI.GetStaticIntField(versionClass, sdkFieldId);
            return sdk;
        }

        private static string GetIOSVersion()
        {
            return string.Empty;
        }
    }
}

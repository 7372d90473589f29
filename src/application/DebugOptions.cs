/*
 * Keeps developer debug settings in one object that is stored as JSON in PlayerPrefs and loaded
 * lazily on first access to Instance. Callers read and write its fields by name through
 * reflection, and every write path except the quality override one serializes the whole object
 * back. Feature flag overrides are held as two parallel flag configs, one for force-enable and one
 * for force-disable, while quality overrides live in QualityOptions.ciDebugOverrides. A stored
 * player-pref index can also swap the loading screen chosen for a city.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.LitJSON;

namespace fenlevio.application
{
    public static class DebugLoadingScreensOverrides
    {
        public const string PLAYER_PREFS_LOADING_SCREEN_OVERRIDE = "PLAYER_PREFS_LOADING_SCREEN_OVERRIDE";

        /// <summary>
        /// Regular loading screens come first and newspaper ones after, so an index into this list
        /// counts across both groups.
        /// </summary>
        public static List<string> GetCityLoadingScreens(ICityContentListing cityContent)
        {
            var list = new List<string>();
            list.AddRange(cityContent.GetLoadingScreens());
            list.AddRange(cityContent.GetNewsPaperLoadingScreens());
            return list;
        }

        /// <summary>
        /// artSceneName is replaced only when the stored index falls inside the combined list; a
        /// negative or too-large value leaves the caller's choice. For example, with three regular
        /// and two newspaper screens, an index of 3 picks the first newspaper screen.
        /// </summary>
        public static void GetCityLoadingScreenOverride(ICityContentListing cityContent, ref string artSceneName)
        {
            string globalValueKey = PLAYER_PREFS_LOADING_SCREEN_OVERRIDE;
            int playerPrefOverride = DebugOverrideHelper.GetPlayerPrefOverride(globalValueKey);
            List<string> cityLoadingScreens = GetCityLoadingScreens(cityContent);
            if (playerPrefOverride >= 0 && playerPrefOverride < cityLoadingScreens.Count)
            {
                artSceneName = cityLoadingScreens[playerPrefOverride];
            }
        }
    }

    /// <summary>
    /// Settings for a debug timed event, saved as part of DebugOptionsSerialized.
    /// </summary>
    [Serializable]
    public class DebugTimedEventOptions
    {
        public static class Consts
        {
            public const string TIMED_EVENT_ID = "CI_DebugTimedEvent";
        }

        public bool isEnabled;
        public TimedEventConstants.Type timedEventType;
        public string contentId;
        public bool isStarted;
        public TimedEventConstants.SurvivalStage survivalStage;
    }

    [Serializable]
    public class DebugOptionsSerialized
    {
        public string debugDeviceIdentifier = string.Empty;
        public bool deterministicColorGroups;
        public bool showColorGroups;
        public List<string> tutorialsToIgnore = new List<string>();
        public List<string> listOfScreensCategoriesToIgnore = new List<string>();
        public bool useRemoteConnection;
        public bool skipLevelIntro;
        public bool dontUseLives;
        public bool infiniteShots;
        public bool forceBundledConfigs;
        public bool instantNotifications;
        public bool presentationMode;
        public bool hideCharacters;
        public ulong fakeDiskFreeValue;
        public bool useNewsPaper;
        public bool reducedLeagueNotificationLimit;
        public float timeScaleOverride;
        public FeatureFlagsConfig featureFlagsOverrideEnable = new FeatureFlagsConfig();
        public FeatureFlagsConfig featureFlagsOverrideDisable = new FeatureFlagsConfig();
        public DebugTimedEventOptions debugTimedEventOptions = new DebugTimedEventOptions();
    }

    public class DebugOptions
    {
        /// <summary>
        /// All debug options share this single PlayerPrefs key, so every save rewrites the whole
        /// set.
        /// </summary>
        private const string PLAYER_PREFS_KEY = "SPIRIT_BUBBLES_DEBUG_OPTIONS";

        private static DebugOptionsSerialized _instance;

        public static DebugOptionsSerialized Instance
        {
            get
            {
                if (_instance == null)
                {
                    var jsonDebugOptions = PlayerPrefs.GetString(PLAYER_PREFS_KEY);
                    _instance = JsonMapper.ToObject<DebugOptionsSerialized>(jsonDebugOptions);

                    // If the mapper yields null, defaults are used, so Instance never returns
                    // null.
                    if (_instance == null)
                    {
                        _instance = new DebugOptionsSerialized();
                    }
                } 
                return _instance;
            }
        }

        /// <summary>
        /// Throws when DebugOptionsSerialized has no public field of that name, letting callers
        /// check a key before Get or Set.
        /// </summary>
        public static void EnsureHas(string key)
        {
            var fieldInfo = typeof(DebugOptionsSerialized).GetField(key);
            if (fieldInfo == null)
            {
                throw new UnityException("DebugOptions has no field " + key);
            }
        }

        /// <summary>
        /// For value fields T must match the field's type exactly, since the boxed value is
        /// unboxed; for example Get&lt;bool&gt;("infiniteShots").
        /// </summary>
        public static T Get<T>(string key)
        {
            return (T)typeof(DebugOptionsSerialized).GetField(key).GetValue(Instance);
        }

        public static void Set<T>(string key, T value)
        {
            // Each call writes the one field, then saves the full object.
            typeof(DebugOptionsSerialized).GetField(key).SetValue(Instance, value);
            Save();
        }

        public static DebugOptionOverrideValue GetFeatureFlagOverride(string key)
        {
            var fieldInfo = typeof(FeatureFlagsConfig).GetField(key);
            bool forceEnabled = (bool)fieldInfo.GetValue(Instance.featureFlagsOverrideEnable);
            bool forceDisabled = (bool)fieldInfo.GetValue(Instance.featureFlagsOverrideDisable);
            // A force-disable wins when both configs are set for the same flag.
            if (forceDisabled) return DebugOptionOverrideValue.ForceDisabled;
            if (forceEnabled) return DebugOptionOverrideValue.ForceEnabled;
            return DebugOptionOverrideValue.NoChange;
        }

        public static void SetFeatureFlagOverride(string key, DebugOptionOverrideValue value)
        {
            var fieldInfo = typeof(FeatureFlagsConfig).GetField(key);
            if (fieldInfo != null && fieldInfo.FieldType == typeof(bool))
            {
                // Writing both configs keeps them exclusive: NoChange clears both, so
                // GetFeatureFlagOverride then reports NoChange.
                fieldInfo.SetValue(Instance.featureFlagsOverrideEnable, value == DebugOptionOverrideValue.ForceEnabled);
                fieldInfo.SetValue(Instance.featureFlagsOverrideDisable, value == DebugOptionOverrideValue.ForceDisabled);
                Save();
                // Runs after Save, so the override is already persisted when the container
                // refreshes.
                FeatureFlagsContainer.Instance.UpdateValues();
            }
            else
            {
                throw new UnityException("Field " + key + " does not exist in feature flags or is not bool.");
            }
        }

        public static DebugOptionOverrideValue GetQualityOptionsOverride(string key)
        {
            object valueBoxed;
            // A present key means an override; its boolean value picks enabled or disabled.
            if (QualityOptions.ciDebugOverrides.TryGetValue(key, out valueBoxed))
            {
                var value = (bool)valueBoxed;
                return value ? DebugOptionOverrideValue.ForceEnabled : DebugOptionOverrideValue.ForceDisabled;
            }
            return DebugOptionOverrideValue.NoChange;
        }

        public static void SetQualityOptionsOverride(string key, DebugOptionOverrideValue value)
        {
            // These changes go only to the dictionary; Save is not called.
            switch (value)
            {
                case DebugOptionOverrideValue.NoChange:
                    QualityOptions.ciDebugOverrides.Remove(key);
                    break;
                case DebugOptionOverrideValue.ForceEnabled:
                    QualityOptions.ciDebugOverrides[key] = true;
                    break;
                case DebugOptionOverrideValue.ForceDisabled:
                    QualityOptions.ciDebugOverrides[key] = false;
                    break;
            }
        }

        public static DebugTimedEventOptions GetDebugTimedEventOptions()
        {
            // Returns the live object, so edits to it persist only after SetDebugTimedEventOptions
            // or another save.
            return Instance.debugTimedEventOptions;
        }

        public static void SetDebugTimedEventOptions(DebugTimedEventOptions options)
        {
            Instance.debugTimedEventOptions = options;
            Save();
        }

        private static void Save()
        {
            // Serializes _instance directly; the public setters all read Instance first, so it is
            // loaded by then.
            string jsonDebugOptions = JsonMapper.ToJson(_instance);
            PlayerPrefs.SetString(PLAYER_PREFS_KEY, jsonDebugOptions);
        }
    }
}

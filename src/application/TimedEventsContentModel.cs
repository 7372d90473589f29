/*
 * Keeps a registry of description assets for timed events. Basic theme configs are stored in a
 * dictionary keyed by event type and theme, and one general competition config is held on its own.
 * Content is registered first and looked up later. Looking up an unregistered theme logs an error
 * and returns null, so callers can check IsContentAvailable first.
 */
using System;
using System.Collections.Generic;

using JetBrains.Annotations;

using UnityEngine;
using fenlevio.city;

namespace fenlevio.application
{
    /// <summary>
    /// ScriptableObject asset with the icon and preview sprites for one timed event theme.
    /// </summary>
    public class TimedEventBasicThemeDescriptionConfig : ScriptableObject
    {
        public Sprite roundIcon;
        public Sprite squareIcon;

        public Sprite previewHeaderBanner;
        public Sprite previewImage;
        public Sprite previewImageOverlay;
    }

    public class TimedEventsContentModel : IInjectable
    {
        private TimedEventCompetitionGeneralDescriptionConfig _competitionGeneralDescriptionConfig;
        /// <summary>
        /// Keys come from GetDictionaryKey and are compared ordinally, so case matters.
        /// </summary>
        private readonly Dictionary<string, TimedEventBasicThemeDescriptionConfig> _basicThemesDescriptionConfigs = new Dictionary<string, TimedEventBasicThemeDescriptionConfig>(StringComparer.Ordinal);

        public TimedEventsContentModel()
        {

        }

        public void RegisterContent(TimedEventConstants.Type timedEventType, string themeId, TimedEventBasicThemeDescriptionConfig basicThemeDescriptionConfig)
        {
            // Registering the same type and theme again replaces the earlier config instead of
            // throwing.
            this._basicThemesDescriptionConfigs[GetDictionaryKey(timedEventType, themeId)] = basicThemeDescriptionConfig;
        }

        [CanBeNull]
        public TimedEventBasicThemeDescriptionConfig GetBasicThemeDescriptionConfig(TimedEventConstants.Type timedEventType, string themeId)
        {
            TimedEventBasicThemeDescriptionConfig result = null;
            // Checking availability first means a missing key logs an error and returns null,
            // rather than the indexer throwing KeyNotFoundException.
            if (IsContentAvailable(timedEventType, themeId))
            {
                result = _basicThemesDescriptionConfigs[GetDictionaryKey(timedEventType, themeId)];
            }
            else
            {
                SBDebug.LogError("Attempt to get unavailable timed event description config", GetDictionaryKey(timedEventType, themeId));
            }
            return result;
        }

        public bool IsContentAvailable(TimedEventConstants.Type timedEventType, string themeId)
        {
            return (this._basicThemesDescriptionConfigs.ContainsKey(GetDictionaryKey(timedEventType, themeId)));
        }

        /// <summary>
        /// Only one general competition config is kept, so a later registration replaces the
        /// previous one; passing null makes IsGeneralCompetitionContentAvailable false.
        /// </summary>
        public void RegisterGeneralCompetitionContent(TimedEventCompetitionGeneralDescriptionConfig competitionGeneralDescriptionConfig)
        {
            _competitionGeneralDescriptionConfig = competitionGeneralDescriptionConfig;
        }

        public bool IsGeneralCompetitionContentAvailable()
        {
            return _competitionGeneralDescriptionConfig != null;
        }

        [CanBeNull]
        public TimedEventCompetitionGeneralDescriptionConfig GetGeneralCompetitionContent()
        {
            return _competitionGeneralDescriptionConfig;
        }

        private static string GetDictionaryKey(TimedEventConstants.Type timedEventType, string themeId)
        {
            // Appends the theme id directly to the enum name with no separator. For example,
            // Competition with theme "spring" gives "Competitionspring".
            return timedEventType + themeId;
        }
    }
}

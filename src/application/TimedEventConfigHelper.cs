/*
 * Decides whether a timed event config sent to the client should be used for the current player.
 * ParseType maps the config's type string to a TimedEventConstants.Type. The validity check then
 * requires a Competition event exactly when a league is involved. Separate checks accept only
 * format version 1 and filter by the enabled flag and AB test group, with group "0" acting as the
 * control group for players without an assignment.
 */
using System;
using System.Collections.Generic;

namespace fenlevio.application
{
    public static class TimedEventConfigHelper
    {
        public const string AB_CONTROL_GROUP = "0";

        /// <summary>
        /// Remembers only successful parses, keyed by the exact string under ordinal comparison;
        /// strings that fail to parse are parsed again on every call.
        /// </summary>
        private static readonly Dictionary<string, TimedEventConstants.Type> _cachedTypes = new Dictionary<string, TimedEventConstants.Type>(StringComparer.Ordinal);

        public static TimedEventConstants.Type ParseType(string typeString)
        {
            TimedEventConstants.Type cachedType;
            if (_cachedTypes.TryGetValue(typeString, out cachedType))
            {
                return cachedType;
            }

            TimedEventConstants.Type result;
            if (EnumUtils.TryParseEnum(typeString, out result))
            {
                _cachedTypes[typeString] = result;
                return result;
            }

            // Strings that cannot be parsed map to Invalid, which IsSbsTimedEventConfigValid
            // rejects.
            return TimedEventConstants.Type.Invalid;
        }

        public static bool IsSbsTimedEventConfigValid(SbsTimedEventConfig sbsTimedEventConfig, bool isLeague)
        {
            TimedEventConstants.Type type = ParseType(sbsTimedEventConfig.config.type);
            if (type == TimedEventConstants.Type.Invalid)
            {
                return false;
            }

            // League and non-league are mutually exclusive: a Competition config passes only with
            // isLeague true, and any other valid type passes only with isLeague false.
            if (isLeague && type != TimedEventConstants.Type.Competition)
            {
                return false;
            }

            if (!isLeague && type == TimedEventConstants.Type.Competition)
            {
                return false;
            }

            return true;
        }

        public static bool IsSbsTimedEventCorrectFormatVersion(SbsTimedEventConfig sbsTimedEventConfig)
        {
            return sbsTimedEventConfig.config.formatVersion == 1;
        }

        public static bool IsSbsTimedEventApplicable(SbsTimedEventConfig sbsTimedEventConfig, TimedEventABTestsConfig timedEventAbTestsConfig)
        {
            if (!sbsTimedEventConfig.config.isEnabled)
            {
                return false;
            }

            TimedEventABAssignmentConfig assignmentConfig = sbsTimedEventConfig.config.abAssignmentConfig;
            string abTestId = assignmentConfig.abTestId;
            if (string.IsNullOrEmpty(abTestId))
            {
                // No AB test has to be assigned unconditionally
                return true;
            }

            string assignedGroup;
            // A player with an entry for this test sees the config only when the groups match
            // exactly; a mismatch returns false even if the config targets group "0".
            if (timedEventAbTestsConfig.groups.TryGetValue(abTestId, out assignedGroup))
            {
                if (string.Equals(assignedGroup, assignmentConfig.group, StringComparison.Ordinal))
                {
                    return true;
                }
            }
            else
            {
                // no group assigned, player is not participating in any ab test
                // Then only the control group is applicable
                if (string.Equals(AB_CONTROL_GROUP, assignmentConfig.group, StringComparison.Ordinal))
                {
                    return true;
                }
            }

            return false;
        }
    }
}

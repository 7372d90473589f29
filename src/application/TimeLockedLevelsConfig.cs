namespace fenlevio.application
{
    using System;
    using System.Collections.Generic;
    using global::fenlevio.city;

    /// <summary>
    ///     Time-based unlocking of levels.<br />
    ///     Configured segments have fixed unlock dates.<br />
    ///     A cadence creates time-locked levels at regular times.<br />
    ///     <br />
    ///     Both the configured segments and the cadence are checked, and whichever
    ///     still-locked segment comes first on the main branch is used.<br />
    /// </summary>
    [Serializable]
    public class TimeLockedLevelsConfig : IConfig
    {
        /// <summary>
        /// Segments with fixed unlock timestamps; the list order does not matter, the one earliest
        /// on the main branch wins.
        /// </summary>
        public List<TimeLockedLevelsSegment> timeLockedLevelsSegments = new List<TimeLockedLevelsSegment>();
        /// <summary>
        /// The cadence at which new time-locked locations become available. One per "timeBetweenCities".
        /// </summary>
        public TimeLockedLevelsCadence cadence = new TimeLockedLevelsCadence();

        /// <summary>
        /// Gets the lowest (most finished) time-locked level segment. <br />
        /// This is the lowest still-time-locked level of the already set segments
        /// or the lowest still-time-locked level of the cadence system - whichever is lower.<br />
        /// Return null if all time-locked levels are already unlocked.
        /// </summary>
        public TimeLockedLevelsSegment GetLowestStillLockedSegment(DateTime dateTimeNow)
        {
            // Stays null until a segment is found whose unlock time is still in the future.
            TimeLockedLevelsSegment lowestSegment = null;

            // Find the lowest time locked level, from the ones is the configuration of time locked levels
            for (int i = 0; i < timeLockedLevelsSegments.Count; i++)
            {
                TimeLockedLevelsSegment loopedSegment = timeLockedLevelsSegments[i];
                DateTime date = DateTimeHelper.UnixTimeStampToDateTime(loopedSegment.unlockUnixTimestamp);
                // A segment whose unlock time is equal to or before now counts as already unlocked
                // and is skipped.
                if (date > dateTimeNow)
                {
                    NodePath loopedNodePath = loopedSegment.startingMonument;
                    if (lowestSegment == null ||
                        lowestSegment.startingMonument.IsFurtherOnMainBranch(loopedNodePath))
                    {
                        lowestSegment = loopedSegment;
                    }
                }
            }

            // Compare the lowest time locked segment from the configuration with the lowest time locked segment from the cadence, and see which is the lowest one
            TimeLockedLevelsSegment lowestCadenceSegment = GetLowestStillLockedCadenceSegment(dateTimeNow);
            // With no configured locked segment, the cadence result is used as is, which may
            // itself be null.
            if (lowestSegment == null)
            {
                lowestSegment = lowestCadenceSegment;
            }

            // Here lowestSegment is non-null, since lowestCadenceSegment is non-null and
            // lowestSegment was either set earlier or taken from it.
            if (lowestCadenceSegment != null &&
                lowestSegment.startingMonument.IsFurtherOnMainBranch(lowestCadenceSegment.startingMonument))
            {
                lowestSegment = lowestCadenceSegment;
            }

            return lowestSegment;
        }

        /// <summary>
        /// For a specific nodePath, find out if the node is in a time-locked segment and
        /// return the correct data structure for this segment along with its unlock date/time.
        /// </summary>
        public TimeLockedLevelsSegment GetTimeLockedSegmentForNodePath(NodePath nodePathInSegment)
        {
            // Picks the configured segment that starts furthest along yet still at or before the
            // given node, meaning the segment that contains it.
            TimeLockedLevelsSegment minimumLockSegment = null;

            // Find the minimum time locked level, from the ones is the configuration of time locked levels
            for (int i = 0; i < timeLockedLevelsSegments.Count; i++)
            {
                TimeLockedLevelsSegment loopedSegment = timeLockedLevelsSegments[i];
                NodePath loopedNodePath = loopedSegment.startingMonument;
                if (nodePathInSegment.IsFurtherOnMainBranch(loopedNodePath))
                {
                    if (minimumLockSegment == null ||
                        loopedNodePath.IsFurtherOnMainBranch(minimumLockSegment.startingMonument))
                    {
                        minimumLockSegment = loopedSegment;
                    }
                }
            }

            // Get the time locked segment that depends on the cadence, and compare it with the time locked segment from configuration to return the minimum one.
            TimeLockedLevelsSegment cadenceSegment = GetTimeLockedCadenceSegmentForNodePath(nodePathInSegment);
            if (minimumLockSegment == null)
            {
                minimumLockSegment = cadenceSegment;
            }

            // Here minimumLockSegment is non-null for the same reason; the cadence notch wins when
            // it starts later, so it sits closer to the node.
            if (cadenceSegment != null &&
                cadenceSegment.startingMonument.IsFurtherOnMainBranch(minimumLockSegment.startingMonument))
            {
                minimumLockSegment = cadenceSegment;
            }

            return minimumLockSegment;
        }

        /// <summary>
        /// Returns the next cadence notch that is still locked. Example: timeBetweenCities 700,
        /// timeBetweenMonuments 100, stride 2, elapsed 250 gives 0 cities and 2 monuments, so the
        /// next level index is 1+2*3=7. That is above 5, so the next city's start is returned,
        /// unlocking at start+700.
        /// </summary>
        private TimeLockedLevelsSegment GetLowestStillLockedCadenceSegment(DateTime dateTimeNow)
        {
            if (!cadence.isEnabled)
            {
                return null;
            }

            long currentTimestamp = DateTimeHelper.DateTimeToUnixTimeStamp(dateTimeNow);
            // Both timestamps are Unix seconds, so this difference is seconds elapsed since the
            // cadence began.
            long timestampSinceCadenceStart = currentTimestamp - cadence.startUnixTimestamp;

            // Return the start of the first segment in case it has not been unlocked yet
            if (timestampSinceCadenceStart <= 0)
            {
                TimeLockedLevelsSegment firstSegment = new TimeLockedLevelsSegment();
                firstSegment.startingMonument = new NodePath(cadence.startCity, 1, 10);
                firstSegment.unlockUnixTimestamp = cadence.startUnixTimestamp;
                return firstSegment;
            }

            // Integer division gives whole city periods elapsed; timeBetweenCities must be
            // non-zero or this throws.
            long citiesSinceCadenceStart = timestampSinceCadenceStart / cadence.timeBetweenCities;

            int cityIndex = (int)(cadence.startCity + citiesSinceCadenceStart);
            if (cityIndex > cadence.lastCity)
            {
                // this cadence has no more cities left
                return null;
            }

            int stride = cadence.strideBetweenMonuments;
            // Strides outside 1..6 are clamped to 6, so each city has just one notch at level 10.
            if (stride <= 0 || stride > 6)
            {
                stride = 6;
            }

            long timestampSinceCityStart = timestampSinceCadenceStart - citiesSinceCadenceStart * cadence.timeBetweenCities;
            long monumentsSinceCityStart = timestampSinceCityStart / cadence.timeBetweenMonuments;
            // Level index of the next notch: 1, 1+stride, 1+2*stride and so on. Multiplying by 10
            // gives the node level.
            long nextMonumentLevelIndex = 1 + stride * (monumentsSinceCityStart + 1);
            // Indices above 5 fall past the city's last notch, so the following city's first node
            // becomes the lock.
            if (nextMonumentLevelIndex > 5)
            {
                if (cityIndex == cadence.lastCity)
                {
                    // this cadence has no more levels left
                    return null;
                }

                long nextCityUnlockTimestamp =
                    cadence.startUnixTimestamp +
                    (citiesSinceCadenceStart + 1) * cadence.timeBetweenCities;

                TimeLockedLevelsSegment nextSegment = new TimeLockedLevelsSegment();
                nextSegment.startingMonument = new NodePath(cityIndex + 1, 1, 10);
                nextSegment.unlockUnixTimestamp = nextCityUnlockTimestamp;
                return nextSegment;
            }

            long nextMonumentUnlockTimestamp =
                cadence.startUnixTimestamp +
                citiesSinceCadenceStart * cadence.timeBetweenCities +
                (monumentsSinceCityStart + 1) * cadence.timeBetweenMonuments;

            TimeLockedLevelsSegment result = new TimeLockedLevelsSegment();
            result.unlockUnixTimestamp = nextMonumentUnlockTimestamp;
            // With stride 2 and one monument elapsed, the index is 1+2*2=5 and the node level is
            // 50.
            result.startingMonument = new NodePath(cityIndex, 1, (int)nextMonumentLevelIndex * 10);
            return result;
        }

        /// <summary>
        /// For a specific nodePath within a city, see whether it is locked by the cadence system
        /// and return the cadence segment.
        /// For the cadence system, only one time locked level per monument is supported.
        /// </summary>
        private TimeLockedLevelsSegment GetTimeLockedCadenceSegmentForNodePath(NodePath nodePathInSegment)
        {
            if (!cadence.isEnabled)
            {
                return null;
            }

            // The 10th node of the node path belongs to the BIG monument of the city below, in contrast to how this is kept
            // in normal level progression.
            if (nodePathInSegment.level <= 10)
            {
                nodePathInSegment.city = nodePathInSegment.city - 1;
                nodePathInSegment.level = 60;
            }

            if (nodePathInSegment.city < cadence.startCity || nodePathInSegment.city > cadence.lastCity)
            {
                // this nodePathInSegment cannot be locked by the cadence system at all
                return null;
            }

            int stride = cadence.strideBetweenMonuments;
            if (stride <= 0 || stride > 6)
            {
                stride = 6;
            }

            int citiesSinceCadenceStart = nodePathInSegment.city - cadence.startCity;
            // Example: level 35 with stride 2 gives (35-11)/20=1, so the notch is index 3 at level
            // 30. Level 60 with stride 6 gives 0, which is level 10.
            int monumentsSinceCityStart = (nodePathInSegment.level - 11) / (10 * stride);

            long timestampOfNotch =
                cadence.startUnixTimestamp +
                citiesSinceCadenceStart * cadence.timeBetweenCities +
                monumentsSinceCityStart * cadence.timeBetweenMonuments;

            // This mirrors the index formula of the still-locked lookup, so both methods map a
            // notch to the same node.
            int levelNumberOfNotch = 1 + stride * monumentsSinceCityStart;

            TimeLockedLevelsSegment result = new TimeLockedLevelsSegment();
            result.unlockUnixTimestamp = timestampOfNotch;
            result.startingMonument = new NodePath(nodePathInSegment.city, 1, levelNumberOfNotch * 10);
            return result;
        }
    }
}

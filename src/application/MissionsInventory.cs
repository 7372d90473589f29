/*
 * Records mission history for each city and bucket. MissionBucketPath identifies a bucket and
 * converts to the "city-bucket" string used as the dictionary key, and Parse reads that form back.
 * Repeatable and non-repeatable histories are kept in separate ordinal-keyed dictionaries, and
 * CompleteRepeatableMission marks entries finished by city prefix and mission type.
 */
using System;
using System.Collections.Generic;

namespace fenlevio.application
{
    /// <summary>
    /// Value type pairing a city number with a bucket number; the default (0, 0) stands for no
    /// path.
    /// </summary>
    public struct MissionBucketPath
    {
        public int city;
        public int bucket;

        public MissionBucketPath(int city, int bucket)
        {
            this.city = city;
            this.bucket = bucket;
        }

        public bool IsValid()
        {
            // Both numbers must be positive, so the default that Parse returns on bad input is
            // never valid.
            return city > 0 && bucket > 0;
        }

        public static MissionBucketPath Parse(string s)
        {
            if (string.IsNullOrEmpty(s))
            {
                return default(MissionBucketPath);
            }

            // "3-7" gives city 3 and bucket 7. "3", "3-7-1" or a negative such as "-3-7" (three
            // parts) give the default.
            var parts = s.Split('-');
            if (parts.Length != 2)
            {
                return default(MissionBucketPath);
            }

            var vals = new int[2];
            bool ok = true;
            for (int i = 0; i < 2; i++)
            {
                // Stops at the first part that is not an int, such as the "x" in "x-7", and the
                // default is then returned.
                ok = Int32.TryParse(parts[i], out vals[i]);
                if (!ok)
                {
                    break;
                }
            }

            return ok ? new MissionBucketPath(vals[0], vals[1]) : default(MissionBucketPath);
        }

        public override string ToString()
        {
            // Same form that Parse reads, so keys written from non-negative values parse back to
            // the same path.
            return $"{city}-{bucket}";
        }
    }

    [Serializable]
    public class MissionBucketHistory : IMissionBucketHistoryReadonly
    {
        public MissionConfig.MissionType configMissionType;
        public DateTime createdAt;
        public bool wasCompleted;

        public MissionBucketHistory()
        {
        }

        public MissionConfig.MissionType GetConfigMissionType()
        {
            return configMissionType;
        }

        public DateTime GetCreatedAt()
        {
            return createdAt;
        }

        public bool GetWasCompleted()
        {
            return wasCompleted;
        }
    }

    [Serializable]
    public class MissionsInventory : IMissionsInventoryReadonly
    {
        public DateTime lastAutoOpenTime;

        /// <summary>
        /// Keys are MissionBucketPath strings compared ordinally.
        /// </summary>
        public
            Dictionary<string, MissionBucketHistory> nonRepeatable =
                new Dictionary<string, MissionBucketHistory>(StringComparer.Ordinal);

        public
            Dictionary<string, MissionBucketHistory> repeatable =
                new Dictionary<string, MissionBucketHistory>(StringComparer.Ordinal);


        public MissionsInventory()
        {
        }

        public IMissionBucketHistoryReadonly GetNonRepeatableMissionHistory(MissionBucketPath path)
        {
            MissionBucketHistory missionBucketHistory;
            // A missing path leaves the out value null, so callers get null rather than an
            // exception.
            nonRepeatable.TryGetValue(path.ToString(), out missionBucketHistory);

            return missionBucketHistory;
        }

        public IMissionBucketHistoryReadonly GetRepeatableMissionHistory(MissionBucketPath path)
        {
            MissionBucketHistory missionBucketHistory;
            repeatable.TryGetValue(path.ToString(), out missionBucketHistory);

            return missionBucketHistory;
        }

        public DateTime GetLastAutoOpenTime()
        {
            return lastAutoOpenTime;
        }

        public void CompleteRepeatableMission(int city, MissionConfig.MissionType configMissionType)
        {
            var cityAsString = city.ToString();
            foreach (var bucket in repeatable)
            {
                // The trailing "-" keeps city 1 from matching city 12 keys such as "12-3". Every
                // matching bucket of the given type is marked, not only the first.
                if (bucket.Key.StartsWith(cityAsString + "-", StringComparison.Ordinal) && bucket.Value.configMissionType == configMissionType)
                {
                    // Setting a field on the stored object does not change the dictionary itself,
                    // so this is allowed inside the foreach.
                    bucket.Value.wasCompleted = true;
                }
            }
        }
    }
}

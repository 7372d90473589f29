using System;
using System.Collections.Generic;

namespace fenlevio.application
{
    [Serializable]
    public class TimedEventsProgress : ITimedEventsProgressReadonly
    {
        /// <summary>
        /// Ordinal comparison makes uuid lookups independent of culture.
        /// </summary>
        public Dictionary<string,TimedEventsProgressEntry> progressesOfAllEvents = new Dictionary<string, TimedEventsProgressEntry>(StringComparer.Ordinal);

        // returns the progress for the requested event
        // in case no progress  for the event exists yet (e.g. because it was deleted before) 
        // a new empty progress entry will be created and added for the requested event
        public TimedEventsProgressEntry GetWritableEntryForEventWithUUID(string uuid)
        {
            TimedEventsProgressEntry singleProgress = null;
            if(this.progressesOfAllEvents.TryGetValue(uuid, out singleProgress) == false)
            {
                singleProgress = new TimedEventsProgressEntry();
                this.progressesOfAllEvents.Add(uuid, singleProgress);
            }

            return singleProgress;
        }

        /// <summary>
        /// Even this read-only lookup adds an empty entry for an unknown uuid. A null uuid throws
        /// from the dictionary.
        /// </summary>
        public ITimedEventsProgressEntryReadonly GetEntryForEventWithUUID(string uuid)
        {
            var progress = this.GetWritableEntryForEventWithUUID(uuid); 
            return progress;
        }

        // removes the progress entry of the event,
        // a later request creates a new empty entry
        public void ResetProgressForEventWithUUID(string uuid)
        {
            // don't try to reset progress for no UUID 
            if(string.IsNullOrEmpty(uuid))
            {
                return;
            }

            this.progressesOfAllEvents.Remove(uuid);
        }

        // merges the two progress objects into a new third one
        // without modifying either of the two original progress objects
        // only valid, if local progress is not outdated!
        public static TimedEventsProgress Merge( TimedEventsProgress localProgress, TimedEventsProgress remoteProgress  )
        {
            // merged progress object (MUST NOT DIRECTLY MODIFY THE PASSED IN PROGRESS (IT'S ALSO USED AS DEFAULT VALUE WHEN MERGED IS NOT PRESENT)

            var mergedProgress = new TimedEventsProgress();

			// Replaces the empty dictionary created by the constructor with the merged result.
			mergedProgress.progressesOfAllEvents = CollectionsMergeHelper.MergeWithoutConflictHandling(localProgress.progressesOfAllEvents, remoteProgress.progressesOfAllEvents, TimedEventsProgressEntry.Merge);

            return mergedProgress;
        }

        private static readonly TimeSpan PRUNE_AFTER_TIME = new TimeSpan(180, 0, 0, 0); // 180 days

        public static void PruneOldProgressEntries(DateTime verifiedServerTime, TimedEventsProgress progress )
        {
            var entriesToDelete = new List<string>();

            // find all events for which the entry should be deleted
            foreach (var kvp in progress.progressesOfAllEvents)
            {
                // A default DateTime means the entry has never been given a prune time.
                DateTime pruneTime = kvp.Value.pruneAfterTime;

                // in case there is no prune time set yet, set it the X days from now (NOTE: the ptime on the entry will be serialized.
                // instead of storing the event end time and relaoding the event uuid every time, we simply store an arbitrary prune time)
                if(pruneTime == default(DateTime))
                {
                    kvp.Value.pruneAfterTime = verifiedServerTime.Add(PRUNE_AFTER_TIME);
                    // A freshly stamped entry is skipped, so it survives at least 180 days from
                    // the first prune pass that sees it. Mutating the entry here is fine because
                    // only the value object changes, not the dictionary.
                    continue;
                }

                // check if the prune time has passed
                if(pruneTime < verifiedServerTime)
                {
                    entriesToDelete.Add(kvp.Key);
                }
            }

            // delete all eevnts found 
            foreach (var key in entriesToDelete)
            {
                progress.progressesOfAllEvents.Remove(key);
            }
        }


    }
}

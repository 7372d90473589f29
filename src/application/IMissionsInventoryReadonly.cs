/*
 * Read-only missions inventory: bucket history looked up by MissionBucketPath, with separate
 * non-repeatable and repeatable lookups, plus the last auto-open time.
 */
namespace fenlevio.application
{
    using System;

    public interface IMissionsInventoryReadonly
    {
        IMissionBucketHistoryReadonly GetNonRepeatableMissionHistory(MissionBucketPath path);
        IMissionBucketHistoryReadonly GetRepeatableMissionHistory(MissionBucketPath path);
        DateTime GetLastAutoOpenTime();
    }
}

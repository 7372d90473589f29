/*
 * Read-only mission bucket history: the configured mission type, the creation time and a
 * completion flag.
 */
namespace fenlevio.application
{
    using System;

    public interface IMissionBucketHistoryReadonly
    {
        MissionConfig.MissionType GetConfigMissionType();
        DateTime GetCreatedAt();
        bool GetWasCompleted();
    }
}

/*
 * Enumerates which clock a time is read from, with None as the default. IDateTimeService.Now takes
 * one of these values.
 */
namespace fenlevio.application
{
    public enum DateTimeType
    {
        None,
        Utc,
        Local,
        Server,
        Monotonic,
    }
}

/*
 * Read-only timed events progress that looks up an entry by its event UUID string.
 */
namespace fenlevio.application
{
    public interface ITimedEventsProgressReadonly
    {
        ITimedEventsProgressEntryReadonly GetEntryForEventWithUUID(string uuid);
    }
}

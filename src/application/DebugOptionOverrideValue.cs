/*
 * Enumerates a debug option override: NoChange as the default, or forcing the option on or off.
 */
namespace fenlevio.application
{
    public enum DebugOptionOverrideValue
    {
        NoChange,
        ForceEnabled,
        ForceDisabled,
    }
}

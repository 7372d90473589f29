/*
 * Override for a feature flag: unchanged, forced on or forced off.
 */
namespace fenlevio.application
{
    public enum FeatureFlagOverrideValue
    {
        NoChange,
        ForceEnabled,
        ForceDisabled
    }
}

/*
 * Read-only tutorial progress: read-only collections of unlocked feature strings, completed
 * tutorials and unlocked Deprecated_GameFeatureType values.
 */
namespace fenlevio.application
{
    using System.Collections.ObjectModel;

    public interface ITutorialProgressReadonly
    {
        ReadOnlyCollection<string> GetFeaturesUnlocked();
        ReadOnlyCollection<string> GetTutorialsCompleted();
        ReadOnlyCollection<Deprecated_GameFeatureType> GetUnlockedFeatures();
    }
}

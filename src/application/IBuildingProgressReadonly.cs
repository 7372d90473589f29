/*
 * Declares a read view of one building's progress, which ICityProgressReadonly returns by
 * NodePath. It exposes resources spent, resources earned and the building's factory progress.
 */
using fenlevio.city.config;

namespace fenlevio.application
{
    public interface IBuildingProgressReadonly
    {
        IResourceCollectionReadonly GetResourcesSpent();
        IResourceCollectionReadonly GetResourcesEarned();
        IFactoryProgressReadonly GetFactoryProgress();
    }
}

/*
 * Declares an injectable config that returns a BuilderDescriptionConfigEntry for a given
 * BuildingType.
 */
using fenlevio.city;
using fenlevio.foundation;

namespace fenlevio.application
{
    public interface IBuilderDescriptionsConfig : IInjectable
    {
        BuilderDescriptionConfigEntry GetDescriptionForType(BuildingType type);
    }
}

/*
 * Declares an injectable config that returns a BoostDescriptionConfigEntry for a given BoostType.
 */
using fenlevio.foundation;
using fenlevio.gameplay;

namespace fenlevio.application
{
    public interface IBoostDescriptionConfig : IInjectable
    {
        BoostDescriptionConfigEntry GetDescriptionForType(BoostType boostType);
    }
}

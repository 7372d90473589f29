/*
 * Declares an injectable config that returns a description entry for a given CharacterType.
 */
using fenlevio.foundation;

namespace fenlevio.application
{
    public interface ICharacterDescriptionsConfig : IInjectable
    {
        CharacterDescriptionsConfigEntry GetDescriptionForType(CharacterType type);
    }
}

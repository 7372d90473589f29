/*
 * Declares loaders for hat content, each returning an IAssetLoadOperation. Two take a hat id, for
 * the description config and the icon config. The hat window UI config is loaded without an id.
 */
namespace fenlevio.application
{
    public interface ICharacterCustomizationContentLoader
    {
        IAssetLoadOperation<HatDescriptionConfig> LoadHatDescriptionConfig(string hatId);
        IAssetLoadOperation<HatIconDescriptionConfig> LoadHatIconSprite(string hatId);
        IAssetLoadOperation<HatWindowUIDescriptionConfig> LoadHatWindowUIDescriptionConfig();
    }
}

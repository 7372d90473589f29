/*
 * Declares loaders of general content, each returning an IAssetLoadOperation. It loads a city
 * miniature scene by city id, a spine character by character and prefab id, level configs, and a
 * city scene by city id and scene name.
 */
using fenlevio.worldhub;
using fenlevio.foundation;
using fenlevio.gameplay;
using fenlevio.gameplay.config;

namespace fenlevio.application
{
    public interface IGeneralContentLoader
    {
        IAssetLoadOperation<CityMiniatureRoot> LoadMiniatureSceneOperation(string cityId);

        IAssetLoadOperation<SpineCharacterWrapper> LoadSpineCharacterOperation(string characterId, string prefabId);

        /// <summary>
        /// The segmented load returns the ILevelConfigByteDeserializer interface, while the load by
        /// level name returns the concrete LevelConfigByteDeserializer.
        /// </summary>
        IAssetLoadOperation<ILevelConfigByteDeserializer> LoadLevelSegmentsConfig(
            SegmentedLevelProperties properties);

        IAssetLoadOperation<LevelConfigByteDeserializer> LoadLevelConfig(string levelName);

        IAssetLoadOperation<TSceneRoot> LoadCitySceneOperation<TSceneRoot>(string cityId, string sceneName)
            where TSceneRoot : SceneRoot;
    }
}

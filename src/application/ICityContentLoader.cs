/*
 * Declares a generic loader of a city scene by name, typed to any SceneRoot subtype.
 */
using fenlevio.foundation;

namespace fenlevio.application
{
    public interface ICityContentLoader
    {
        IAssetLoadOperation<TSceneRoot> LoadCitySceneOperation<TSceneRoot>(string sceneName) where TSceneRoot : SceneRoot;
    }
}

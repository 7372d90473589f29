using System.Collections.Generic;
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.application
{
    /// <summary>
    /// Scene loads take the names of their dependencies.
    /// </summary>
    public interface IGenSrcContentLoader
    {
        /// <summary>
        /// The scene root type is given by the caller; dependencies are listed by name.
        /// </summary>
        IAssetLoadOperation<TSceneRoot> LoadSceneOperation<TSceneRoot>(string sceneName, List<string> dependencyNames)
            where TSceneRoot : SceneRoot;

        IAssetLoadOperation<Sprite> LoadBuildingSprite(string buildingId);

        /// <summary>
        /// Loads the mini buildings and returns them by their bundle name without extension. 
        /// The built in minis are at key = builtin
        /// The restaurant based are at key = "Restaurant", "Restaurant2", "Restaurant3", ...
        /// </summary>
        IAssetLoadOperation<Dictionary<string, Sprite>> LoadMiniBuildings();

        /// <summary>
        /// Loads the mini builds and returns them by their bundle name without extension.
        /// These are the background image for the mini buildings.
        /// </summary>
        IAssetLoadOperation<Dictionary<string, Sprite>> LoadMiniBases();
    }
}

/*
 * Declares loaders of collection set art, each returning an IAssetLoadOperation. A set id yields
 * either the set sprite or the set icon. A list of set ids yields a batch of icons as a
 * string-keyed sprite dictionary.
 */
using System.Collections.Generic;
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.application
{
    public interface ICollectionContentLoader
    {
        IAssetLoadOperation<Sprite> LoadCollectionSetSpriteOperation(string collectionSetId);
        IAssetLoadOperation<Sprite> LoadCollectionSetIconOperation(string collectionSetId);
        IAssetLoadOperation<Dictionary<string, Sprite>> LoadCollectionIconsListOperation(List<string> collectionSetIds);
    }
}

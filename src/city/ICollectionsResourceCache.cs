/*
 * Collections resource cache. Dialog resources load through an IEnumerator routine and are
 * unloaded by a separate call. Collection textures and icons are looked up per set id, together
 * with a conditional unload of the last loaded texture.
 */
namespace fenlevio.city
{
    using System.Collections;
    using UnityEngine;

    public interface ICollectionsResourceCache : IInjectable
    {
        IEnumerator LoadDialogResourcesRoutine();
        void UnloadDialogResources();
        LoadCachedCollectionTextureOperation LoadCachedCollectionTextureOperation(string setId);
        void UnloadLastLoadedTextureIfNotActive(string setId);
        Sprite GetIcon(string setId);
    }
}

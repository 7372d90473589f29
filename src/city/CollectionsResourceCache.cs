/*
 * Caches collection sprites for the collections dialog: one background sprite per set, plus an
 * icon per set loaded in one batch. LoadDialogResourcesRoutine fills the caches before the dialog
 * is shown, and UnloadDialogResources destroys everything afterwards.
 * LoadCachedCollectionTextureOperation is a coroutine-based load that checks the cache first and
 * writes to it on a miss, so each set's background loads at most once while it stays cached.
 * UnloadLastLoadedTextureIfNotActive frees one set's background once that set is no longer active.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;
using Alsanor.Coroutines;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
    public interface ICollectionsResourceCache : IInjectable
    {
        IEnumerator LoadDialogResourcesRoutine();
        void UnloadDialogResources();

        void UnloadLastLoadedTextureIfNotActive(string setId);

        Sprite GetIcon(string setId);
        bool TryGetCachedSprite(string setId, out Sprite result);
        void SetCachedSprite(string setId, Sprite result);
        LoadCachedCollectionTextureOperation LoadCachedCollectionTextureOperation(string setId);
    }

    public class CollectionsResourceCache : ICollectionsResourceCache, ITextureCache, IInjectable
    {
        [Inject] protected ContentService _contentService;
        [Inject] protected ICoroutineRunner _coroutineRunner;
        [Inject] protected UserDataModel    _userDataModel;
        [Inject] protected ConfigService    _configService;

        readonly Dictionary<string, Sprite>   _cachedSprites = new Dictionary<string, Sprite>();
        /// <summary>
        /// Not readonly because each icon load replaces the whole dictionary with the loader's
        /// result.
        /// </summary>
        Dictionary<string, Sprite>            _cachedIcons   = new Dictionary<string, Sprite>();

        /// <summary>
        /// Loads the background sprites of active sets one after another, awaiting each before
        /// starting the next. It then loads icons for every configured set in setsOrder, not only
        /// the active ones.
        /// </summary>
        public IEnumerator LoadDialogResourcesRoutine()
        {
            //load the sprites for background for all active/unclaimed/duplicates collection sets...
            var collectionProgress = _userDataModel.GetProgress().GetCollectionsProgress();
            var activeSetIds = collectionProgress.GetActiveSets();

            foreach(var activeSetId in activeSetIds)
            {
                var loadOp = LoadCachedCollectionTextureOperation(activeSetId);
                yield return loadOp.Await();
            }

            //for all sets: load icon
            var collectionConfig = _configService.GetConfig<CollectionsConfig>();
            var allSetIds = collectionConfig.setsOrder;
            var loadIconsOp = _contentService.GetCollectionContentLoader().LoadCollectionIconsListOperation(allSetIds);
            yield return loadIconsOp.Await();
            _cachedIcons = loadIconsOp.GetResult();
        }

        void UnloadAssetFromMemory(Sprite sprite)
        {
            //Source: https://unity3d.com/de/learn/tutorials/topics/best-practices/assetbundles-and-resources
            Object.Destroy(sprite);
        }

        /// <summary>
        /// Destroys every cached sprite and icon and empties both caches, so later lookups miss and
        /// trigger a fresh load instead of returning destroyed objects.
        /// </summary>
        public void UnloadDialogResources()
        {
            foreach (var sprite in _cachedSprites)
            {
                UnloadAssetFromMemory(sprite.Value);
            }
            _cachedSprites.Clear();

            foreach (var icon in _cachedIcons)
            {
                UnloadAssetFromMemory(icon.Value);
            }
            _cachedIcons.Clear();
        }

        /// <summary>
        /// Only unloads when the set is no longer active and its sprite is cached. The entry is
        /// removed from the cache as well as destroyed, so the next load for that id fetches a new
        /// sprite.
        /// </summary>
        public void UnloadLastLoadedTextureIfNotActive(string setId)
        {
            var userProgress = _userDataModel.GetProgress();
            var collectionProgress = userProgress.GetCollectionsProgress();
            bool isActive = collectionProgress.GetActiveSets().Contains(setId);

            //unload textures of all sets that have been completed (are not active anymore)
            if (setId != null && !isActive && TryGetCachedSprite(setId, out Sprite texture))
            {
                _cachedSprites.Remove(setId);
                UnloadAssetFromMemory(texture);
            }
        }

        /// <summary>
        /// Returns null until LoadDialogResourcesRoutine has loaded the icons, or after they are
        /// unloaded.
        /// </summary>
        public Sprite GetIcon(string setId)
        {
            Sprite result = null;
            _cachedIcons.TryGetValue(setId, out result);
            return result;
        }

        public bool TryGetCachedSprite(string setId, out Sprite result)
        {
            return _cachedSprites.TryGetValue(setId, out result);
        }

        public void SetCachedSprite(string setId, Sprite result)
        {
            _cachedSprites[setId] = result;
        }

        public LoadCachedCollectionTextureOperation LoadCachedCollectionTextureOperation(string setId)
        {
            return new LoadCachedCollectionTextureOperation(setId, this, _contentService.GetCollectionContentLoader(), _coroutineRunner);
        }
    }

    public class LoadCachedCollectionTextureOperation : IAssetLoadOperation<Texture>
    {
        ITextureCache _cache;
        fenlevio.application.ICollectionContentLoader _contentLoader;
        ICoroutineRunner _coroutineRunner;
        string _setId;
        Texture _result;

        public LoadCachedCollectionTextureOperation(string setId,
                                                    ITextureCache cache,
                                                    fenlevio.application.ICollectionContentLoader contentLoader,
                                                    ICoroutineRunner coroutineRunner)
        {
            _cache = cache;
            _contentLoader = contentLoader;
            _coroutineRunner = coroutineRunner;
            _setId = setId;
        }

        /// <summary>
        /// Starts the load on the injected coroutine runner. GetResult is only meaningful after the
        /// returned coroutine has finished.
        /// </summary>
        public Coroutine Await()
        {
            return _coroutineRunner.StartRoutine(AwaitRoutine());
        }

        /// <summary>
        /// On a cache hit the sprite is reused without loading. On a miss the loader's sprite is
        /// cached only when it is not null, so a failed load is retried next time.
        /// </summary>
        IEnumerator AwaitRoutine()
        {
            Sprite cachedSprite = null;
            if (!_cache.TryGetCachedSprite(_setId, out cachedSprite))
            {
                IAssetLoadOperation<Sprite> colletionTex = _contentLoader.LoadCollectionSetSpriteOperation(_setId);
                yield return colletionTex.Await();

                cachedSprite = colletionTex.GetResult();
                if (cachedSprite != null)
                    _cache.SetCachedSprite(_setId, cachedSprite);
            }

            // The result stays null if the loader returned no sprite; nothing is cached then.
            _result = cachedSprite != null ? cachedSprite.texture : null;
        }

        public Texture GetResult()
        {
            return _result;
        }
    }
}

/*
 * Exposes a static entry point that lazily builds one internal loader and forwards each call to
 * it. On its first Setup, the internal loader creates two disk storages, one for manifests and one
 * for downloaded assets. It also creates a manifest service, a content downloader built on those
 * storages and an AssetLoader, and all of them share the persistent coroutine host. When an editor
 * source path is set, group queries report ready and complete, and request and delete calls do
 * nothing. The asset and group calls run Setup themselves, so no separate initialisation step is
 * needed, but only Bootstrap passes master manifest URLs to the manifest service.
 */
using System.Collections.Generic;
using JetBrains.Annotations;

namespace Alsanor.RawContent.DefaultWorkflow
{
    public static class DefaultRawLoader
    {
        /// <summary>
        /// Created on first use by Instance. TearDown nulls it, so the next call builds a fresh
        /// loader with new storages and services and no editor path.
        /// </summary>
        private static DefaultAssetLoaderInternal _instance;

        private static DefaultAssetLoaderInternal Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new DefaultAssetLoaderInternal();
                }

                return _instance;
            }
        }

        [NotNull]
        public static ILoadOperation<T> LoadAsset<T>(string assetGroup, string path) where T : ILoadable, new()
        {
            return Instance.LoadAsset<T>(assetGroup, path);
        }

        public static void Bootstrap(IEnumerable<string> masterManifestUrls)
        {
            Instance.Bootstrap(masterManifestUrls);
        }

        /// <summary>
        /// Only drops the reference to the internal loader; this call stops or clears nothing else.
        /// </summary>
        public static void TearDown()
        {
            _instance = null;
        }

        public static bool IsAssetGroupReady(string assetGroup)
        {
            return Instance.IsAssetGroupReady(assetGroup);
        }

        public static float GetAssetGroupProgress(string assetGroup)
        {
            return Instance.GetAssetGroupProgress(assetGroup);
        }

        public static void RequestAssetGroup(string assetGroup)
        {
            Instance.RequestAssetGroup(assetGroup);
        }
        
        /// <summary>
        /// Takes effect on the next call that runs Setup, because the internal loader clears its
        /// AssetLoader and then rebuilds everything.
        /// </summary>
        public static void UseEditorSourcePath(string sourcePath)
        {
            Instance.UseEditorSourcePath(sourcePath);
        }

        public static void ForceDeleteAllDownloads()
        {
            Instance.ForceDeleteAllDownloads();
        }

        /// <summary>
        /// Implements the same interfaces as the services it wraps, so the facade can forward to
        /// one object. The service and storage fields stay null until Setup runs.
        /// </summary>
        private class DefaultAssetLoaderInternal : IAssetLoader, IManifestService, IAssetGroupDownloaderService
        {
            private IAssetLoader _loader;

            private const string DOWNLOADS_FOLDER = "RawContentDownloads";
            private const string MANIFESTS_FOLDER = "RawContentManifests";
            private RawContent.Storage.IDownloadStorage _manifestStorage;
            private RawContent.Storage.IDownloadStorage _assetStorage;

            private IManifestService _manifestService;
            private IAssetGroupDownloaderService _downloaderService;

            /// <summary>
            /// A non-empty value switches on editor mode; null or empty means content comes through
            /// downloads.
            /// </summary>
            private string _editorSourcePath;

            public DefaultAssetLoaderInternal()
            {
            }

            public ILoadOperation<T> LoadAsset<T>(string assetGroup, string path) where T : ILoadable, new()
            {
                if (_loader == null)
                    Setup();

                return _loader.LoadAsset<T>(assetGroup, path);
            }

            public void Bootstrap(IEnumerable<string> masterManifestUrls)
            {
                // Setup returns at once if everything is already built, so Bootstrap can follow
                // other calls without recreating the services.
                Setup();
                _manifestService.Bootstrap(masterManifestUrls);
            }

            public bool IsFullySetup()
            {
                // Editor mode counts as set up without asking the manifest service.
                if (IsUsingEditorMode())
                    return true;

                return _manifestService.IsFullySetup();
            }

            public void UseEditorSourcePath(string sourcePath)
            {
                // Clearing the loader makes the next Setup rebuild storages, services and the
                // AssetLoader for the new mode. Passing null or empty returns to download mode.
                _loader = null;
                _editorSourcePath = sourcePath;
            }

            private void Setup()
            {
                // A non-null AssetLoader means every field below was already assigned, because
                // Setup fills them all in the same pass.
                if (_loader != null) return;

                CoroutinesHost.ICoroutinesHost coroutinesHost = CoroutinesHost.RawContentCoroutinesHost.Instance;
                _manifestStorage = new RawContent.Storage.DownloadStorage(MANIFESTS_FOLDER);
                _assetStorage = new RawContent.Storage.DownloadStorage(DOWNLOADS_FOLDER);

                // The downloader service receives this one manifest service for two of its
                // constructor parameters.
                var manifestService =
                    new Downloading.RawContentManifestService(_manifestStorage, coroutinesHost);
                var contentDownloaderService = new Downloading.RawContentContentDownloaderService(_assetStorage,
                    manifestService, manifestService, coroutinesHost);

                _manifestService = manifestService;
                _downloaderService = contentDownloaderService;

                Listing.IContentListingProvider downloaderOrNull = null;

                // In editor mode the content downloader is not offered to the AssetLoader as a
                // listing provider.
                if (IsUsingEditorMode())
                {
                }
                else
                {
                    downloaderOrNull = contentDownloaderService;
                }

                // The provider array always has exactly one element: the downloader, or null in
                // editor mode.
                _loader = new Loading.AssetLoader(new[]
                {
                    downloaderOrNull
                }, coroutinesHost);
            }

            private bool IsUsingEditorMode() => !string.IsNullOrEmpty(_editorSourcePath);

            public bool IsAssetGroupReady(string assetGroup)
            {
                Setup();

                if (IsUsingEditorMode())
                    return true;
                
                return _downloaderService.IsAssetGroupReady(assetGroup);
            }

            public float GetAssetGroupProgress(string assetGroup)
            {
                Setup();
                
                if (IsUsingEditorMode())
                    return 1;
                
                return _downloaderService.GetAssetGroupProgress(assetGroup);
            }

            public void RequestAssetGroup(string assetGroup)
            {
                Setup();
                
                if (IsUsingEditorMode())
                    return;

                _downloaderService.RequestAssetGroup(assetGroup);
            }

            public void ForceDeleteAllDownloads()
            {
                Setup();
                
                // Nothing on disk is deleted in editor mode. Otherwise stored manifests are
                // cleared first, then downloaded assets.
                if (IsUsingEditorMode())
                    return;
                
                _manifestStorage.ForceDeleteAllFiles();
                _assetStorage.ForceDeleteAllFiles();
            }
        }
    }
}

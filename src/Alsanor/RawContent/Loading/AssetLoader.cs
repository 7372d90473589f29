/*
 * Resolves an asset group and path to a load operation by searching content listings, and supplies
 * the module base class that turns a URL into a UnityWebRequest-backed operation. LoadAsset walks
 * the providers in order, and each provider's listings in order; the first listing with a manifest
 * for the group wins. That listing's first base URL, the manifest, the path and the registered
 * modules go into a started LoadOperation. When no listing has the group, a NullLoadOperation
 * reports an error at once. Modules are keyed by the result type they produce, with Sprite and
 * byte[] registered by default.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Alsanor.RawContent.CoroutinesHost;
using Alsanor.RawContent.Listing;
using Alsanor.RawContent.Storage;

namespace Alsanor.RawContent.Loading
{
    /// <summary>
    /// AssetLoader handles loading assets from the content listings of the given providers.
    /// 
    /// Usage:
    /// var assetLoader = new AssetLoader(contentListingProviders);
    /// 
    ///     StartCoroutine(OtherCoroutine());
    /// 
    /// IEnumerator OtherCoroutine()
    /// {
    ///     var spriteLoadOp = assetLoader.LoadAsset<UnityEngine.Sprite>("my_asset_bundle", "ui/some-sprite.png");
    ///     yield return spriteLoadOp.Await();
    ///     if (!string.IsNullOrEmpty(spriteLoadOp.LastError))
    ///     {
    ///         //error
    ///     }
    ///     else
    ///     {
    ///         Sprite s = spriteLoadOp.Result;
    ///     }
    /// }
    /// </summary>
    public class AssetLoader : IAssetLoader
    {
        readonly IContentListingProvider[] _contentListingProviders;
        readonly ICoroutinesHost _coroutinesHost;
        /// <summary>
        /// Keyed by each module's target type; registering another module for the same type
        /// replaces the earlier one.
        /// </summary>
        readonly Dictionary<Type, BaseAssetLoadModule> _assetLoadModules = new Dictionary<Type, BaseAssetLoadModule>();
        /// <summary>
        /// Returned when nothing matches: already done, always in error, with a default result, and
        /// its Await finishes immediately.
        /// </summary>
        private class NullLoadOperation<T> : ILoadOperation<T> where T : ILoadable, new()
        {
            public T Result { get { return default(T); } }
            public bool IsDone { get { return true; } }
            public bool IsError { get { return true; } }
            public string LastError { get { return "Asset not available"; } }
            public System.Collections.IEnumerator Await()
            {
                yield break;
            }
        }

        public AssetLoader(IContentListingProvider[] contentListingProviders, ICoroutinesHost coroutinesHost = null)
        {
            _contentListingProviders = contentListingProviders;
            _coroutinesHost = coroutinesHost;
            if (_coroutinesHost == null)
            {
                // Without a host passed in, the shared host instance is used.
                _coroutinesHost = RawContentCoroutinesHost.Instance;
            }
            
            RegisterAssetLoadModule(new SpriteAssetLoadModule());
            RegisterAssetLoadModule(new ByteAssetLoadModule());
        }

        void RegisterAssetLoadModule(BaseAssetLoadModule module)
        {
            _assetLoadModules[module.GetTargetType()] = module;
        }

        public ILoadOperation<T> LoadAsset<T>(string assetGroup, string path) where T : ILoadable, new()
        {
            for (int i=0;i<_contentListingProviders.Length;i++)
            {
                IContentListingProvider contentListingProvider = _contentListingProviders[i];
                var contentListings = contentListingProvider.GetContentListings();
                // A provider that returns null listings is skipped.
                if (contentListings != null)
                {
                    foreach (var contentListing in contentListings)
                    {
                        var manifest = contentListing.GetManifestForGroup(assetGroup);
                        if (manifest != null)
                        {
                            var baseUrls = contentListing.GetBaseUrls();
                            // A listing with no base URLs is skipped, and the search continues
                            // with the next listing.
                            if (baseUrls.Length < 1)
                            {
                                RCLogger.LogError("Had no baseUrl for " + assetGroup + " " + path);
                                continue;
                            }
                            if (baseUrls.Length > 1)
                            {
                                RCLogger.LogWarning("Fallback urls are not supported when loading assets. " + assetGroup + " " + path);
                            }
                            // Only the first base URL is used; any others only trigger the warning
                            // above.
                            var baseUrl = baseUrls[0];
                            var loadOperation = new LoadOperation<T>(baseUrl, manifest, path, _assetLoadModules, _coroutinesHost);
                            loadOperation.Start();
                            return loadOperation;
                        }
                    }
                }
            }
            return new NullLoadOperation<T>();
        }
    }

    /// <summary>
    /// Each subclass reports the type it produces and creates a one-shot operation for a URL.
    /// </summary>
    public abstract class BaseAssetLoadModule
    {
        public abstract Type GetTargetType();
        public abstract IDynamicLoadOperation CreateLoadOperation(string url);

        protected BaseAssetLoadModule()
        {
        }

        /// <summary>
        /// Await creates and sends the request exactly once. After that, IsDone, IsError and
        /// LastError reflect the request, and UntypedResult converts the response on its first read
        /// after completion.
        /// </summary>
        public abstract class UnityWebRequestLoadOperation<T> : IDynamicLoadOperation
        {
            readonly string _url;

            protected UnityEngine.Networking.UnityWebRequest _request;
            private T _result;
            private string _lastError;

            protected abstract UnityEngine.Networking.UnityWebRequest CreateRequest(string url);
            protected abstract T GetResult();

            protected UnityWebRequestLoadOperation(string url)
            {
                _url = url;
            }

            protected void MarkError(string error)
            {
                _lastError = error;
            }
            
            /// <summary>
            /// Returns default once an error is known. Otherwise, when the request is done, it
            /// converts through GetResult and caches a non-null result. A network or HTTP error, or
            /// an exception from GetResult, is recorded through MarkError instead. Read before
            /// completion, it logs a warning and returns null without caching, so a later read
            /// tries again.
            /// </summary>
            public object UntypedResult
            {
                get
                {
                    if (IsError)
                    {
                        return default(T);
                    }

                    if (_result == null)
                    {
                        if (_request.isDone)
                        {
                            try
                            {
                                if (!_request.isNetworkError && !_request.isHttpError)
                                {
                                    _result = GetResult();
                                }
                                else
                                {
                                    MarkError(_request.error);
                                }
                            }
                            catch (Exception ex)
                            {
                                RCLogger.LogException(ex);
                                MarkError(ex.ToString());
                            }
                        }
                        else
                        {
                            RCLogger.LogWarning("Trying to access result before request was done.");
                        }
                    }

                    return _result;
                }
            }

            public bool IsDone
            {
                // False until Await has created the request.
                get { return _request != null && _request.isDone; }
            }

            public bool IsError
            {
                get
                {
                    if (!string.IsNullOrEmpty(_lastError))
                    {
                        return true;
                    }

                    // An error recorded by MarkError takes priority over the request's own state.
                    return _request != null && (_request.isNetworkError || _request.isHttpError);
                }
            }

            public string LastError { get
            {
                if (!string.IsNullOrEmpty(_lastError))
                {
                    return _lastError;
                }

                if (_request != null)
                {
                    return _request.error;
                }

                return null;
            } }

            public IEnumerator Await()
            {
                if (_request != null)
                {
                    // A second Await would replace the request already created, so it is refused.
                    throw new RawContentException("Await was called multiple times on op for " + _url);
                }

                _request = CreateRequest(_url);
                // Yielding the send operation suspends the calling coroutine until the request
                // completes.
                yield return _request.Send();
            }
        }
    }
}

/*
 * Tracks which asset groups from a remote listing are fully present in local storage, schedules
 * downloads for missing files, and presents downloaded groups as a listing of its own. Readiness
 * is checked file by file against the storage, with each asset URL from the remote manifest as the
 * storage key. A group once found complete is cached and not checked again. GetManifestForGroup
 * gives ready groups a cached wrapper whose asset URLs point into local storage, while paths and
 * JSON values still come from the remote manifest. Downloads and per-file progress go through the
 * injected download service.
 */
using System.Collections.Generic;
using Alsanor.RawContent.Listing;
using Alsanor.RawContent.Storage;

namespace Alsanor.RawContent.Downloading
{
    public class ContentDownloader : IContentListing, IAssetGroupDownloaderService
    {
        private readonly IContentListing _remoteContentListing;
        private readonly IDownloadStorage _assetStorage;
        private readonly IDownloadService _assetDownloadService;

        /// <summary>
        /// Ordinal set of groups already found complete; this class adds entries but never removes
        /// them.
        /// </summary>
        private readonly HashSet<string> _availableAssetGroups = new HashSet<string>(System.StringComparer.Ordinal);
        /// <summary>
        /// Cache of local-storage manifest wrappers, filled only for groups that were ready when
        /// first asked for.
        /// </summary>
        private readonly Dictionary<string, IManifest> _manifests = new Dictionary<string, IManifest>(System.StringComparer.Ordinal);

        public ContentDownloader(IContentListing remoteContentListing, IDownloadStorage assetStorage, IDownloadService assetDownloadService)
        {
            _remoteContentListing = remoteContentListing;
            _assetStorage = assetStorage;
            _assetDownloadService = assetDownloadService;
        }

        public List<string> GetAssetGroups() => _remoteContentListing.GetAssetGroups();

        /// <summary>
        /// The same array instance is returned on every call, so a caller that changes it changes
        /// it for every later caller.
        /// </summary>
        private static readonly string[] _cachedBaseUrls = new[] { string.Empty };
        public string[] GetBaseUrls()
        {
            return _cachedBaseUrls;
        }

        public IManifest GetManifestForGroup(string assetGroup)
        {
            // A cached wrapper is returned without checking readiness again.
            if (_manifests.TryGetValue(assetGroup, out var entry))
                return entry;

            // A group that is not fully downloaded gets null rather than a manifest pointing at
            // missing files.
            if (IsAssetGroupReady(assetGroup))
            {
                var manifest = _remoteContentListing.GetManifestForGroup(assetGroup);
                var downloadedManifest = new DownloadedContentManifest(_assetStorage, manifest);
                _manifests[assetGroup] = downloadedManifest;
                return downloadedManifest;
            }
            else
            {
                return null;
            }
        }

        public bool IsAssetGroupReady(string assetGroup)
        {
            if (_availableAssetGroups.Contains(assetGroup))
                return true;

            // Without a remote manifest the group counts as not ready.
            var manifest = _remoteContentListing.GetManifestForGroup(assetGroup);
            if (manifest != null)
            {
                var sourcePaths = manifest.GetAllAssetSourcePaths();
                // Stops at the first asset whose file is missing. A group with no asset paths
                // passes the loop and is marked ready.
                foreach (var path in sourcePaths)
                {
                    var assetUrl = manifest.GetAssetUrl(path);
                    if (!_assetStorage.HasFile(assetUrl))
                    {
                        return false;
                    }
                }

                _availableAssetGroups.Add(assetGroup);
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Each file counts as 1 when stored, or else as the download service's progress for it,
        /// which is 0 when it is not queued. The sum is then divided by the file count. Three
        /// files, one stored, one at 0.5 and one not queued, give (1 + 0.5 + 0) / 3 = 0.5. This
        /// check does not use the readiness cache.
        /// </summary>
        public float GetAssetGroupProgress(string assetGroup)
        {
            var manifest = _remoteContentListing.GetManifestForGroup(assetGroup);
            if (manifest != null)
            {
                var sourcePaths = manifest.GetAllAssetSourcePaths();
                var totalFiles = 0;
                var progress = 0f;
                foreach (var path in sourcePaths)
                {
                    totalFiles += 1;

                    var assetUrl = manifest.GetAssetUrl(path);
                    if (_assetStorage.HasFile(assetUrl))
                        progress += 1f;
                    else
                        progress += _assetDownloadService.GetProgressForDownload(assetUrl);
                }

                // An empty group counts as complete, which also avoids dividing by zero.
                if (totalFiles == 0)
                    return 1f;

                return progress / totalFiles;
            }
            else
            {
                return 0f;
            }
        }

        public void RequestAssetGroup(string assetGroup)
        {
            var manifest = _remoteContentListing.GetManifestForGroup(assetGroup);
            if (manifest != null)
            {
                var sourcePaths = manifest.GetAllAssetSourcePaths();
                foreach (var path in sourcePaths)
                {
                    var url = manifest.GetAssetUrl(path);
                    // Files already queued or already stored are skipped, so repeated calls do not
                    // queue the same file twice.
                    if (!_assetDownloadService.IsDownloadScheduled(url) && !_assetStorage.HasFile(url))
                    {
                        // The relative URL is joined to each base URL of the remote listing. The
                        // first result becomes the main URL, and the whole array, main URL
                        // included, is passed as fallbacks.
                        var urls = MakeUrls(_remoteContentListing, url);
                        // A null or empty base URL list leaves no address to fetch this file from,
                        // so it is logged and the loop moves on.
                        if (urls == null || urls.Length == 0)
                        {
                            RCLogger.LogError("No urls for " + url);
                            continue;
                        }

                        var mainUrl = urls[0];
                        _assetDownloadService.DownloadFile(mainUrl, _assetStorage, urls);
                        continue;
                    }
                }
            }
        }

        /// <summary>
        /// Plain concatenation with a slash between: base URLs A and B with relative URL x give A/x
        /// and B/x. A base URL ending in a slash therefore yields a double slash. A null list gives
        /// null.
        /// </summary>
        static string[] MakeUrls(IContentListing contentListing, string relativeUrl)
        {
            string[] result = null;

            var baseUrls = contentListing.GetBaseUrls();
            if (baseUrls != null)
            {
                result = new string[baseUrls.Length];
                for (int i = 0; i < baseUrls.Length; i++)
                {
                    var baseUrl = baseUrls[i];
                    result[i] = baseUrl + "/" + relativeUrl;
                }
            }

            return result;
        }

        /// <summary>
        /// Wraps a remote manifest so that asset URLs resolve to the storage location of the
        /// downloaded file; every other member passes straight through.
        /// </summary>
        private class DownloadedContentManifest : IManifest
        {
            private readonly IDownloadStorage _assetStorage;
            private readonly IManifest _remoteManifest;

            public DownloadedContentManifest(IDownloadStorage assetStorage, IManifest remoteManifest)
            {
                _assetStorage = assetStorage;
                _remoteManifest = remoteManifest;
            }

            public string GetAssetGroup() => _remoteManifest.GetAssetGroup();

            public IEnumerable<string> GetAllAssetSourcePaths() => _remoteManifest.GetAllAssetSourcePaths();

            public IEnumerable<string> GetAllValueJsonSourcePaths() => _remoteManifest.GetAllValueJsonSourcePaths();

            public string GetAssetUrl(string sourcePath)
            {
                var remoteAssetUrl = _remoteManifest.GetAssetUrl(sourcePath);
                return _assetStorage.GetFileUrlForDownload(remoteAssetUrl);
            }

            public string GetValueJson(string sourcePath) => _remoteManifest.GetValueJson(sourcePath);
        }
    }
}

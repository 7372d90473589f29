/*
 * Wraps each remote content listing from an inner provider in a cached ContentDownloader, and
 * answers readiness, progress and download requests for asset groups across all of these
 * downloaders. RequestAssetGroup only queues a group. The coroutine started in the constructor
 * first waits until the manifest service reports full setup. After that, on every frame in which
 * the download service is idle, it drops groups that are already ready and passes the rest to
 * every downloader. GetContentListings returns the downloaders themselves in place of the remote
 * listings.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Alsanor.RawContent.Listing;
using Alsanor.RawContent.Storage;

namespace Alsanor.RawContent.Downloading
{
    public class RawContentContentDownloaderService : IAssetGroupDownloaderService, IContentListingProvider
    {
        readonly IDownloadStorage _assetStorage;
        readonly IManifestService _manifestService;
        readonly IContentListingProvider _contentListingProvider;
        readonly IDownloadService _assetDownloadService;
        /// <summary>
        /// One downloader per remote listing, created on first lookup and reused so its state
        /// carries across calls; entries are not removed here.
        /// </summary>
        readonly Dictionary<IContentListing, ContentDownloader> _remoteToDownloadedContentListings = new Dictionary<IContentListing, ContentDownloader>();
        /// <summary>
        /// Pending groups, without duplicates; a group leaves this list only once some listing
        /// reports it ready.
        /// </summary>
        readonly List<string> _requestedAssetGroups = new List<string>();

        public RawContentContentDownloaderService(
            IDownloadStorage assetStorage,
            IManifestService manifestService,
            IContentListingProvider contentListingProvider,
            CoroutinesHost.ICoroutinesHost coroutinesHost)
        {
            _assetStorage = assetStorage;
            _manifestService = manifestService;
            _contentListingProvider = contentListingProvider;
            // Every ContentDownloader created here shares this one download service, and its idle
            // state gates the request loop.
            _assetDownloadService = new DownloadService(coroutinesHost);
            // The routine never ends, so the service keeps polling from construction on.
            coroutinesHost.StartCoroutine(RequestAssetGroupsRoutine());
        }

        /// <summary>
        /// Lazily creates and caches the downloader for a listing; every method goes through here,
        /// so each listing maps to a single downloader.
        /// </summary>
        ContentDownloader GetDownloadedContentListingForRemoteContentListing(IContentListing remoteContentListing)
        {
            ContentDownloader downloadedContentListing;
            if (_remoteToDownloadedContentListings.TryGetValue(remoteContentListing, out downloadedContentListing))
            {
                return downloadedContentListing;
            }

            downloadedContentListing = new ContentDownloader(remoteContentListing, _assetStorage, _assetDownloadService);
            _remoteToDownloadedContentListings[remoteContentListing] = downloadedContentListing;
            return downloadedContentListing;
        }

        /// <summary>
        /// A group counts as ready as soon as any one listing's downloader reports it ready; with
        /// no listings the answer is false.
        /// </summary>
        public bool IsAssetGroupReady(string assetGroup)
        {
            var contentListings = _contentListingProvider.GetContentListings();
            foreach (var remoteContentListing in contentListings)
            {
                var downloadContentListing = GetDownloadedContentListingForRemoteContentListing(remoteContentListing);
                if (downloadContentListing.IsAssetGroupReady(assetGroup))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns 1 when ready, otherwise the first positive progress in listing order, else 0.
        /// Example: if the listings report 0 and then 0.4, the result is 0.4, and a later listing
        /// at 0.7 is never consulted.
        /// </summary>
        public float GetAssetGroupProgress(string assetGroup)
        {
            if (IsAssetGroupReady(assetGroup))
            {
                return 1f;
            }

            var contentListings = _contentListingProvider.GetContentListings();
            foreach (var remoteContentListing in contentListings)
            {
                var downloadContentListing = GetDownloadedContentListingForRemoteContentListing(remoteContentListing);
                var progress = downloadContentListing.GetAssetGroupProgress(assetGroup);
                if (progress > 0f)
                {
                    return progress;
                }
            }
            return 0f;
        }

        // This requests an asset group and then tries to download it whenever it's free
        public void RequestAssetGroup(string assetGroup)
        {
            if (!_requestedAssetGroups.Contains(assetGroup))
            {
                _requestedAssetGroups.Add(assetGroup);
            }
        }

        IEnumerator RequestAssetGroupsRoutine()
        {
            while (!_manifestService.IsFullySetup())
            {
                yield return null;
            }
            
            while (true)
            {
                if (_assetDownloadService.IsIdle())
                {
                    // Ready groups are pruned before forwarding, so a group already available
                    // through any listing is not requested again.
                    _requestedAssetGroups.RemoveAll(IsAssetGroupReady);
                    for (int i=0;i<_requestedAssetGroups.Count;i++)
                    {
                        string requestedAssetGroup = _requestedAssetGroups[i];
                        // Listings are fetched again for each group, and every downloader receives
                        // every remaining group, not only the downloaders whose listing names it.
                        var contentListings = _contentListingProvider.GetContentListings();
                        foreach (var remoteContentListing in contentListings)
                        {
                            var downloadContentListing = GetDownloadedContentListingForRemoteContentListing(remoteContentListing);
                            downloadContentListing.RequestAssetGroup(requestedAssetGroup);
                        }
                    }
                }

                yield return null;
            }
        }

        /// <summary>
        /// Builds a fresh list on each call, holding the ContentDownloader wrappers in the inner
        /// provider's order.
        /// </summary>
        public IEnumerable<IContentListing> GetContentListings()
        {
            List<IContentListing> result = new List<IContentListing>();
            var downloadedContentListings = _contentListingProvider.GetContentListings();
            foreach (var downloadedContentListing in downloadedContentListings)
            {
                result.Add(GetDownloadedContentListingForRemoteContentListing(downloadedContentListing));
            }
            return result;
        }
    }
}

/*
 * Loads master manifests and the per-group manifests they reference, keeps them in storage keyed
 * by URL, and exposes one RemoteContentListing per master manifest file name. Bootstrap must be
 * called first with the master manifest URLs. It drops listings whose file name no longer appears
 * in those URLs, makes listings for masters already in storage available at once, then restarts
 * the Setup coroutine. Setup downloads each missing master manifest and every group manifest it
 * names, and only then sets the fully-setup flag that the downloader service waits on. A failed
 * master manifest load aborts setup and clears the remembered URLs, so the same set is retried on
 * the next Bootstrap.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Alsanor.RawContent.CoroutinesHost;
using Alsanor.RawContent.Listing;
using Alsanor.RawContent.Storage;

namespace Alsanor.RawContent.Downloading
{
    public class RawContentManifestService : IManifestService, IContentListingProvider
    {
        private string[] _masterManifestUrls;
        /// <summary>
        /// URLs of the last accepted Bootstrap; a call with an equal array is ignored.
        /// </summary>
        private string[] _previousMasterManifestUrls;
        /// <summary>
        /// Handle of the running Setup coroutine, or null when none is running.
        /// </summary>
        private Coroutine _setupCoroutine;
        private bool _isFullySetup;

        readonly List<IContentListing> _contentListings = new List<IContentListing>(); 
        readonly ICoroutinesHost _coroutinesHost;
        readonly IDownloadStorage _manifestStorage;
        readonly IDownloadService _manifestDownloadService;

        public RawContentManifestService(IDownloadStorage manifestStorage, CoroutinesHost.ICoroutinesHost coroutinesHost)
        {
            _manifestStorage = manifestStorage;
            _coroutinesHost = coroutinesHost;
            if (_coroutinesHost == null)
            {
                // Without a host passed in, the shared host instance runs the coroutines.
                _coroutinesHost = RawContentCoroutinesHost.Instance;
            }
            _manifestDownloadService = new DownloadService(_coroutinesHost);
        }

        public void Bootstrap(IEnumerable<string> masterManifestUrls)
        {
            // Copied to an array so the input is enumerated once and can be compared element by
            // element.
            var manifestUrlArray = new List<string>(masterManifestUrls).ToArray();

            // Equal to the previous call, so the running or finished setup is kept rather than
            // restarted.
            if (AreStringArraysEqual(manifestUrlArray, _previousMasterManifestUrls))
            {
                return;
            }
            _masterManifestUrls = manifestUrlArray;
            // Cleared before any work so that waiters stop treating the old state as complete.
            _isFullySetup = false;

            // Must run after _masterManifestUrls is assigned, because trimming compares listings
            // against the new URLs.
            TrimObsoleteContentListings();

            for (int i=0;i<_masterManifestUrls.Length;i++)
            {
                var masterManifestUrl = _masterManifestUrls[i];
                LoadOldMasterManifestFromDisk(masterManifestUrl);
                // Everything we've fetched before is now being instantly accessible while we fetch the new manifest(s)
            }

            // A setup from an earlier Bootstrap is stopped, along with its manifest downloads,
            // before the new one starts.
            StopSetup();

            // Remembered before Setup succeeds; Setup resets it to null on failure.
            _previousMasterManifestUrls = _masterManifestUrls;
            _setupCoroutine = _coroutinesHost.StartCoroutine(Setup());
        }

        /// <summary>
        /// Ordinal, element-by-element, order-sensitive comparison. Two nulls are equal, and one
        /// null against an array is not. Example: {"a","b"} against {"b","a"} gives false.
        /// </summary>
        bool AreStringArraysEqual(string[] first, string[] second)
        {
            if (first == null && second == null)
            {
                return true;
            }

            if (first != null && second != null && first.Length == second.Length)
            {
                for (int i = 0; i < first.Length; i++)
                {
                    if (string.CompareOrdinal(first[i], second[i]) != 0)
                    {
                        return false;
                    }
                }
                return true;
            }

            return false;
        }

        /// <summary>
        /// Reset by a Bootstrap with changed URLs until the new setup completes.
        /// </summary>
        public bool IsFullySetup()
        {
            return _isFullySetup;
        }

        public IEnumerable<IContentListing> GetContentListings()
        {
            return _contentListings;
        }

        void TrimObsoleteContentListings()
        {
            for (int i = 0; i < _contentListings.Count; i++)
            {
                var contentListing = (RemoteContentListing)_contentListings[i];
                bool isObsolete = false;
                for (int j=0;j<_masterManifestUrls.Length;j++)
                {
                    var currentlyActiveManifestUrl = _masterManifestUrls[j];
                    if (currentlyActiveManifestUrl.Contains(contentListing.MasterManifestFileName))
                    {
                        isObsolete = true;
                        break;
                    }
                }
                if (!isObsolete)
                {
                    _contentListings.RemoveAt(i);
                    // Stepping the index back after RemoveAt keeps the element that slid into slot
                    // i from being skipped.
                    i--;
                }
            }
        }

        /// <summary>
        /// Returns the first listing with an ordinally equal file name, or null.
        /// </summary>
        RemoteContentListing FindContentListingByMasterManifestFileName(string masterManifestFileName)
        {
            for (int i = 0; i < _contentListings.Count; i++)
            {
                var contentListing = (RemoteContentListing)_contentListings[i];
                if (string.CompareOrdinal(contentListing.MasterManifestFileName, masterManifestFileName) == 0)
                {
                    return contentListing;
                }
            }
            return null;
        }

        /// <summary>
        /// Builds a listing from a master manifest already in storage, unless a listing with that
        /// file name exists. A stored file that fails to load is deleted by LoadManifest, and no
        /// listing is added.
        /// </summary>
        void LoadOldMasterManifestFromDisk(string oldMasterManifestUrl)
        {
            var oldMasterManifestFileName = RawContentHelpers.GetFileNameFromUrl(oldMasterManifestUrl);
            if (FindContentListingByMasterManifestFileName(oldMasterManifestFileName) == null 
                && _manifestStorage.HasFile(oldMasterManifestUrl))
            {
                var oldMasterManifest = LoadManifest<MasterManifest>(oldMasterManifestUrl);
                if (oldMasterManifest != null)
                {
                    var oldContentListing = new RemoteContentListing(oldMasterManifestFileName, oldMasterManifest, _manifestStorage);
                    _contentListings.Add(oldContentListing);
                }
            }
        }

        IEnumerator Setup()
        {
            // URLs are handled one at a time in order; each waits for its downloads before the
            // next starts.
            for (int i=0;i<_masterManifestUrls.Length;i++)
            {
                var masterManifestUrl = _masterManifestUrls[i];
                var masterManifestFileName = RawContentHelpers.GetFileNameFromUrl(masterManifestUrl);
                // Listings already known, from disk or an earlier pass, are not downloaded again;
                // only their missing group manifests are.
                if (FindContentListingByMasterManifestFileName(masterManifestFileName) == null)
                {
                    // Yielding the nested enumerator runs it inside this coroutine, so Setup
                    // resumes only once the master file is stored.
                    yield return WaitForMasterManifest(masterManifestFileName);

                    var masterManifest = LoadManifest<MasterManifest>(masterManifestUrl);
                    if (masterManifest == null)
                    {
                        // Cleared so that a later Bootstrap with the same URLs is not ignored as
                        // unchanged and can retry.
                        _previousMasterManifestUrls = null;
                        // StopSetup also stops all manifest downloads, and _isFullySetup stays
                        // false.
                        StopSetup();
                        yield break;
                    }
                    if (FindContentListingByMasterManifestFileName(masterManifestFileName) == null)
                    {
                        var contentListing = new RemoteContentListing(masterManifestFileName, masterManifest, _manifestStorage);
                        _contentListings.Add(contentListing);
                    }

                    yield return WaitForManifestsInMasterManifest(masterManifest);
                }
                else if (_manifestStorage.HasFile(masterManifestUrl))
                {
                    // A known listing whose master file is in storage is reloaded only to make
                    // sure its group manifests are present; a known listing whose file is absent
                    // is skipped.
                    var knownMasterManifest = LoadManifest<MasterManifest>(masterManifestUrl);
                    if (knownMasterManifest != null)
                    {
                        yield return WaitForManifestsInMasterManifest(knownMasterManifest);
                    }
                }
            }
            // Reached only when every URL has been processed without a failed master manifest
            // load.
            _isFullySetup = true;
        }

        /// <summary>
        /// Reads the stored text under the URL and parses it with JsonUtility. Empty text, a parse
        /// exception or a null result each delete the stored file so it can be fetched again, and
        /// return default. Parse exceptions are swallowed, not rethrown.
        /// </summary>
        T LoadManifest<T>(string manifestUrl) where T : new()
        {
            var loadedString = _manifestStorage.ReadFileAsText(manifestUrl);
            if (string.IsNullOrEmpty(loadedString))
            {
                RCLogger.LogError("Could not load manifest: " + manifestUrl);
                _manifestStorage.DeleteFile(manifestUrl);
                return default(T);
            }
            T manifest;
            try
            {
                manifest = JsonUtility.FromJson<T>(loadedString);
            }
            catch (Exception)
            {
                manifest = default(T);
            }
            if (manifest == null)
            {
                RCLogger.LogError("Manifest was null: " + manifestUrl);
                _manifestStorage.DeleteFile(manifestUrl);
            }
            return manifest;
        }

        IEnumerator WaitForMasterManifest(string masterManifestFileName)
        {
            bool isDone = false;
            
            List<string> urlsList = new List<string>();
            for (int i = 0; i < _masterManifestUrls.Length; i++)
            {
                var url =_masterManifestUrls[i];
                if (url.Contains(masterManifestFileName))
                {
                    urlsList.Add(url);
                }
            }

            if (urlsList.Count == 0)
            {
                // The file name was taken from one of these URLs, so at least one normally
                // matches.
                throw new RawContentException("No URL for master manifest file. This should never happen. " + masterManifestFileName);
            }
            var urls = urlsList.ToArray();
            string firstUrl = urls[0];
            
            // Polls every frame, scheduling a download only when the file is absent and none is
            // already scheduled, and finishes once storage has the file under the first URL.
            while (!isDone)
            {
                if (!_manifestStorage.HasFile(firstUrl))
                {
                    if (!_manifestDownloadService.IsDownloadScheduled(firstUrl))
                    {
                        _manifestDownloadService.DownloadFile(firstUrl, _manifestStorage, urls);
                    }
                }
                else
                {
                    isDone = true;
                }
                yield return null;
            }
        }

        /// <summary>
        /// Each frame, drops groups that have no URLs (logged) or whose manifest is already stored
        /// under its first CDN URL, and schedules downloads for the rest until none remain. With no
        /// cdnBaseUrls, every group yields an empty array and is dropped.
        /// </summary>
        IEnumerator WaitForManifestsInMasterManifest(MasterManifest masterManifest)
        {
            var assetGroupsToDownloadStill = masterManifest.GetAssetGroups();

            while (assetGroupsToDownloadStill.Count > 0)
            {
                for (int i = 0; i < assetGroupsToDownloadStill.Count; i++)
                {
                    var manifestLabel = assetGroupsToDownloadStill[i];
                    var urls = masterManifest.GetManifestUrlsForAssetGroup(manifestLabel);
                    if (urls == null || urls.Length == 0)
                    {
                        RCLogger.LogError("Null urls for manifest: " + manifestLabel);
                        assetGroupsToDownloadStill.RemoveAt(i);
                        i--;
                    }
                    else
                    {
                        var firstUrl = urls[0];
                        if (_manifestStorage.HasFile(firstUrl))
                        {
                            assetGroupsToDownloadStill.RemoveAt(i);
                            i--;
                        }
                        else
                        {
                            if (!_manifestDownloadService.IsDownloadScheduled(firstUrl))
                            {
                                _manifestDownloadService.DownloadFile(firstUrl, _manifestStorage, urls);
                            }
                        }
                    }
                }
                
                yield return null;
            }
        }

        /// <summary>
        /// Acts only when a setup coroutine is recorded; manifest downloads are stopped only in
        /// that case.
        /// </summary>
        void StopSetup()
        {
            if (_setupCoroutine != null)
            {
                _coroutinesHost.StopCoroutine(_setupCoroutine);
                _setupCoroutine = null;
                _manifestDownloadService.StopAllDownloads();
            }
        }
    }
}

/*
 * Maps CDN URLs to files in a Downloads folder under Unity's persistent data path, and tracks
 * which of those files are present. Each URL's path is built once and kept in a static cache.
 * Presence checks fall back to the disk and remember only positive answers, so
 * ResetFileAvailabilityCache is needed when files change by any route other than
 * DeleteAssetBundle. The class also deletes downloads missing from a whitelist and reports free
 * disk space.
 */
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Debug = UnityEngine.Debug;
using Alsanor.RawContent.Storage.DiskSpaceUtil;

namespace fenlevio.application
{
    public class DownloadStorage : IDownloadStorage
    {
        private const string DOWNLOADS_FOLDER = "Downloads";

        /// <summary>
        /// Static, so every instance shares it; entries are never removed, and keys are compared
        /// ordinally.
        /// </summary>
        private static readonly Dictionary<string, string> _cachedPersistentPathsForUrls = new Dictionary<string, string>(System.StringComparer.Ordinal);
        /// <summary>
        /// Holds only URLs already confirmed on disk, so a miss here always leads to a fresh disk
        /// check.
        /// </summary>
        private readonly HashSet<string> _availableFiles = new HashSet<string>();

        public void EnsureBasePathExists()
        {
            string rootPath = Application.persistentDataPath;
            string downloadsPath = Path.Combine(rootPath, DOWNLOADS_FOLDER);
            Directory.CreateDirectory(downloadsPath);
        }

        private static string GetDownloadsPath()
        {
            string rootPath = Application.persistentDataPath;
            string downloadsPath = Path.Combine(rootPath, DOWNLOADS_FOLDER);
            return downloadsPath;
        }

        /// <summary>
        /// Returns null if that file has not been downloaded.
        /// </summary>
        public string GetFileURLForDownloadedAssetBundle(string cdnUrl)
        {
            string requestedAssetID = cdnUrl;
            string url = requestedAssetID;
            if (url == null) { return null; }

            bool hasFileDownloaded = HasFileDownloaded(url);
            if (!hasFileDownloaded)
            {
                return null;
            }

            string persistentPath = PersistentPathForUrl(url);

            string fileURL = $"file://{persistentPath}";
            
            return fileURL;
        }

        public string PersistentPathForUrl(string url)
        {
            if (!_cachedPersistentPathsForUrls.ContainsKey(url))
            {
                string filenameFromUrl = Path.GetFileName(url);
                // Any character outside letters, digits, dot, underscore and hyphen becomes a
                // hyphen, e.g. "my file(1).bundle" becomes "my-file-1-.bundle"; the URL's
                // directory part is dropped, so only the file name decides the path.
                string preferredFilename = Regex.Replace(filenameFromUrl, @"[^a-zA-Z0-9\._\-]", "-");
                string downloadsPath = GetDownloadsPath();
                string fullPath = Path.Combine(downloadsPath, preferredFilename);

                _cachedPersistentPathsForUrls[url] = fullPath;
            }

            return _cachedPersistentPathsForUrls[url];
        }

        public bool HasFileDownloaded(string url)
        {
            if (_availableFiles.Contains(url))
            {
                return true;
            }

            // If it isn't part of the cache yet, let's check for the existance of the file
            string persistentPath = PersistentPathForUrl(url);
            // A missing file is not cached, so a file written later is found on the next call.
            bool fileExists = SBFileWrapper.Exists(persistentPath);
            if (fileExists)
            {
                _availableFiles.Add(url);
            }
            return fileExists;
        }

        public void ResetFileAvailabilityCache()
        {
            _availableFiles.Clear();
        }

        public ulong GetFreeDiskSpace()
        {
            ulong freeDiskSpace = GetFreeDiskSpaceInternal();
            return freeDiskSpace;
        }

        private static ulong GetFreeDiskSpaceInternal()
        {
            // Stays 0 if the lookup throws, so callers see no free space rather than an exception.
            ulong result = 0;
            try
            {
                result = DiskSpaceUtil.GetFreeDiskSpace();
            }
            catch (System.Exception e)
            {
                SBDebug.LogError(e, "Failed to get free disk space");
            }

            return result;
        }

        /// <summary>
        /// Calls to this method are compiled only when the SPIRIT_BUBBLES_CI symbol is defined; a
        /// fake value of 0 leaves the real value unchanged.
        /// </summary>
        [Conditional("SPIRIT_BUBBLES_CI")]
        static void CI_OverrideFakeFreeDiskSpace(ref ulong freeDiskSpace)
        {
            ulong fakeDiskFreeValue = DebugOptions.Instance.fakeDiskFreeValue;
            if (fakeDiskFreeValue != 0)
            {
                freeDiskSpace = fakeDiskFreeValue;
            }
        }

        public void CI_DeleteDownloads()
        {

        }

        [Conditional("SPIRIT_BUBBLES_CI")]
        static void CI_DeleteDownloadsInternal()
        {
            string downloadsPath = GetDownloadsPath();
            string[] fileNames = Directory.GetFiles(downloadsPath);

            foreach (string fileName in fileNames)
            {
                SBFileWrapper.Delete(fileName);
            }
        }

        public IEnumerator RemoveUnusedFilesRoutine(List<string> whitelist)
        {
            SBDebug.AddBreadcrumb("Removing unused files with " + whitelist.Count + " whitelisted files.");

            string downloadsPath = GetDownloadsPath();
            int removedFilesCount = 0;

            if (Directory.Exists(downloadsPath))
            {
                string[] filesOnDisk = Directory.GetFiles(downloadsPath);
                foreach (string fileOnDisk in filesOnDisk)
                {
                    // Directory.GetFiles returns paths that already include the absolute downloads
                    // folder, and Path.Combine returns its second argument when that is rooted, so
                    // filePath is the full path and whitelist entries must use that same form.
                    string filePath = Path.Combine(downloadsPath, fileOnDisk);
                    if (!whitelist.Contains(filePath))
                    {
                        // File isn't in whitelist, delete it
                        SBFileWrapper.Delete(filePath);
                        removedFilesCount++;
                        // Yields one frame after each deletion, so a large cleanup is spread over
                        // many frames.
                        yield return null;
                    }
                }
            }
            SBDebug.AddBreadcrumb("Removed " + removedFilesCount + " unused files from Downloads.");
        }

        /// <summary>
        /// Deletes the file and its _availableFiles entry.
        /// </summary>
        public void DeleteAssetBundle(string url)
        {
            string path = PersistentPathForUrl(url);
            // The cache entry is dropped before the existence check, so it is cleared even when
            // the file is already gone.
            _availableFiles.Remove(url);

            bool fileExists = SBFileWrapper.Exists(path);
            if (!fileExists)
            {
                return;
            }

            SBFileWrapper.Delete(path);
        }
    }
}

/*
 * Keeps downloaded files in a folder under Unity's persistentDataPath and addresses each one by
 * the URL it came from. Every public method that takes a URL maps it to a local path through
 * PersistentPathForUrl, which uses the sanitized file name from the URL and remembers the result
 * per instance. File access then goes through RCFileWrapper, so disk errors are logged rather than
 * thrown.
 */
namespace Alsanor.RawContent.Storage
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using UnityEngine;

    public class DownloadStorage : IDownloadStorage
    {
        /// <summary>
        /// Per instance, so each URL-to-path cache resolves paths within its own download folder.
        /// </summary>
        private readonly Dictionary<string, string> _cachedPersistentPathsForUrls =
            new Dictionary<string, string>(StringComparer.Ordinal);

        private readonly string _downloadsFolder;

        public DownloadStorage(string downloadsFolder)
        {
            _downloadsFolder = downloadsFolder;

            string fullDownloadsFolder = Path.Combine(Application.persistentDataPath, _downloadsFolder);
            // The folder is created up front so ForceDeleteAllFiles and RemoveUnusedFilesRoutine
            // can list it before any download is written; CreateDirectory does nothing if it
            // already exists.
            Directory.CreateDirectory(fullDownloadsFolder);
        }

        private string GetDownloadsPath()
        {
            return Path.Combine(Application.persistentDataPath, _downloadsFolder);
        }

        public string GetFileUrlForDownload(string sourceUrl)
        {
            if (sourceUrl == null)
            {
                return null;
            }

            // Returns null both for a null URL and for a file not yet on disk, so callers get a
            // file URL only for content that can be read locally.
            if (!HasFile(sourceUrl))
            {
                return null;
            }

            var resolvedPath = PersistentPathForUrl(sourceUrl);
            return RawContentHelpers.MakeFileUrl(resolvedPath);
        }

        public void WriteFile(string sourceUrl, byte[] data)
        {
            string destinationPath = PersistentPathForUrl(sourceUrl);
            var directory = Path.GetDirectoryName(destinationPath);
            Directory.CreateDirectory(directory);
            RCFileWrapper.WriteAllBytes(destinationPath, data);
        }

        public string ReadFileAsText(string sourceUrl)
        {
            var sourcePath = PersistentPathForUrl(sourceUrl);
            // Null when the read fails, because RCFileWrapper catches and logs the exception.
            return RCFileWrapper.ReadAllText(sourcePath);
        }

        public void DeleteFile(string sourceUrl)
        {
            var sourcePath = PersistentPathForUrl(sourceUrl);
            RCFileWrapper.Delete(sourcePath);
        }

        private string PersistentPathForUrl(string url)
        {
            // A null url throws here, since Dictionary rejects null keys; only
            // GetFileUrlForDownload checks for null first.
            if (!_cachedPersistentPathsForUrls.ContainsKey(url))
            {
                var filename = RawContentHelpers.GetFileNameFromUrl(url);
                var sanitized = RawContentHelpers.SanitizeFilenameElement(filename);
                var downloadsPath = GetDownloadsPath();
                var resultPath = Path.Combine(downloadsPath, sanitized);
                _cachedPersistentPathsForUrls[url] = resultPath;
            }

            return _cachedPersistentPathsForUrls[url];
        }

        public bool HasFile(string sourceUrl)
        {
            var path = PersistentPathForUrl(sourceUrl);
            var exists = RCFileWrapper.Exists(path);
            return exists;
        }

        public void ForceDeleteAllFiles()
        {
            var downloadsPath = GetDownloadsPath();
            // Only files directly in the folder are deleted; subfolders and their contents stay.
            var filesOnDisk = Directory.GetFiles(downloadsPath);
            foreach (var fileOnDisk in filesOnDisk)
            {
                RCFileWrapper.Delete(fileOnDisk);
            }
        }

        public IEnumerator RemoveUnusedFilesRoutine(List<string> whitelistSourceUrls)
        {
            var downloadsPath = GetDownloadsPath();
            var filesOnDisk = Directory.GetFiles(downloadsPath);
            var removedFilesCount = 0;

            for (int fileIndex = 0; fileIndex < filesOnDisk.Length; ++fileIndex)
            {
                var fileOnDisk = filesOnDisk[fileIndex];
                // GetFiles already returns rooted paths, so Combine yields fileOnDisk unchanged,
                // and a file is kept only if the list holds that exact path string.
                var filePath = Path.Combine(downloadsPath, fileOnDisk);
                if (!whitelistSourceUrls.Contains(filePath))
                {
                    RCFileWrapper.Delete(filePath);
                    ++removedFilesCount;
                    // Yields one frame after each deletion, so a large cleanup is spread over
                    // frames; kept files cost no frame.
                    yield return null;
                }
            }

            RCLogger.Log(String.Format("Removed {0} files.", removedFilesCount));
        }
    }
}

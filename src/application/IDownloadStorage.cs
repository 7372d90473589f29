/*
 * Declares on-disk storage for downloaded files addressed by URL. It covers creating the base
 * path, mapping a CDN URL to a local file URL or persistent path, download checks with a
 * resettable availability cache, and free disk space. It also covers deletion and a coroutine that
 * removes unused files given a whitelist.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.application
{
    public interface IDownloadStorage
    {
        void EnsureBasePathExists();
        string GetFileURLForDownloadedAssetBundle(string cdnUrl);
        string PersistentPathForUrl(string url);
        bool HasFileDownloaded(string url);
        void ResetFileAvailabilityCache();
        UInt64 GetFreeDiskSpace();

        void CI_DeleteDownloads();
        IEnumerator RemoveUnusedFilesRoutine(List<string> whitelist);
        void DeleteAssetBundle(string url);
    }
}

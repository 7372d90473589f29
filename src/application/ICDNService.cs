using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.application
{
    /// <summary>
    /// Setup comes first; it takes both the bundled manifest and the streaming-assets manifest.
    /// </summary>
    public interface ICDNService : IInjectable
    {
        void Setup(string baseUrl, string platformPath, CDNManifest bundledCDNManifest,
            CDNManifest streamingAssetsManifest);

        /// <summary>
        /// Do not use unless you want to redownload every file even though you already have it. (Not ok in release, but used for debugging).
        /// </summary>
        void ResetFileAvailabilityCache();

        bool HasPackageAvailable(string packageName);
        bool IsDownloadingPackage(string packageName);
        bool IsOutOfDiskSpace();
        float PackageDownloadProgress(string packageName);
        bool DidPackageDownloadFailRecently(string packageName);
        /// <summary>
        /// Marks a package for download with a priority; progress and failures are then checked by
        /// package name.
        /// </summary>
        void MarkPackageForDownload(string packageName, CDNService.DownloadPriority priority);
        bool IsPackageMarkedForDownload(string packageName);
        /// <summary>
        /// Gives back the bundle's CRC32 through the out parameter, along with its URL.
        /// </summary>
        string GetURLForAssetBundle(string assetBundleName, out uint crc32);
        string ConvertToFallbackUrl(string url);
        void RemoveUnusedFiles();
        /// <summary>
        /// Deletes all downloads; meant for CI use.
        /// </summary>
        void CI_DeleteDownloads();
        void DeleteAssetBundle(string assetBundleName);
    }
}

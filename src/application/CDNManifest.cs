/*
 * Serializable CDN manifest data. Each package lists the names of its asset bundles, and each
 * bundle entry records that bundle's file path, CRC-32 and size, so packages link to bundles by
 * matching name strings.
 */
using System;
using System.Collections.Generic;

namespace fenlevio.application
{
    [Serializable]
    public class CDNManifestPackageEntry
    {
        public string packageName;
        public List<string> assetBundleNames = new List<string>();
    }

    [Serializable]
    public class CDNManifestAssetBundleEntry
    {
        public string assetBundleName;
        public string filePath;
        public uint crc32;
        public long fileSize;

        /// <summary>
        /// Compares the entries field by field, so two distinct instances with identical values
        /// count as equal. A null argument throws NullReferenceException.
        /// </summary>
        public static bool AreEqual( CDNManifestAssetBundleEntry first , CDNManifestAssetBundleEntry second )
        {
            return
                first.assetBundleName == second.assetBundleName &&
                first.filePath == second.filePath &&
                first.crc32 == second.crc32 &&
                first.fileSize == second.fileSize;
        }
    }

    [Serializable]
    public class CDNManifest
    {
        public List<CDNManifestPackageEntry> packages = new List<CDNManifestPackageEntry>();
        public List<CDNManifestAssetBundleEntry> assetBundles = new List<CDNManifestAssetBundleEntry>();
    }
}

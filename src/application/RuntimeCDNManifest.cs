/*
 * Turns a deserialized CDN manifest into lookup tables keyed by package name and by asset bundle
 * name. Callers can then list a package's bundles and find each bundle's file path, CRC32 and size
 * without searching lists.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using Newtonsoft.Json;

namespace fenlevio.application
{
    public class RuntimeCDNManifest
    {
        public readonly Dictionary<string, List<string>> packagesListing = new Dictionary<string, List<string>>(StringComparer.Ordinal);
        public readonly Dictionary<string, string> fileMapping = new Dictionary<string, string>(StringComparer.Ordinal);
        public readonly Dictionary<string, uint> crc32s = new Dictionary<string, uint>(StringComparer.Ordinal);
        public readonly Dictionary<string, long> fileSizes = new Dictionary<string, long>(StringComparer.Ordinal);

        public RuntimeCDNManifest()
        {
            
        }

        /// <summary>
        /// Add throws on a repeated key, so a manifest with a duplicate package name or asset
        /// bundle name makes construction fail.
        /// </summary>
        public RuntimeCDNManifest(CDNManifest manifest)
        {
            foreach (var package in manifest.packages)
            {
                packagesListing.Add(package.packageName, package.assetBundleNames);
            }

            foreach (var file in manifest.assetBundles)
            {
                var assetBundleName = file.assetBundleName;
                fileMapping.Add(assetBundleName, file.filePath);
                crc32s.Add(assetBundleName, file.crc32);
                fileSizes.Add(assetBundleName, file.fileSize);
            }
        }

        public List<string> CheckedGetAssetBundlesInPackage(string packageName)
        {
            // A missing package gets a warning and a fresh empty list, so callers can iterate over
            // the result without a null check.
            if (!packagesListing.ContainsKey(packageName))
            {
                SBDebug.LogWarning($"Package not in listing: {packageName}", null);
                return new List<string>();
            }

            var assetBundleList = packagesListing[packageName];

            if (assetBundleList.Count == 0)
            {
                SBDebug.LogWarning($"Empty package listing: {packageName}", null);
            }

            // This is the stored list itself, so a caller that modifies it changes the listing for
            // later lookups.
            return assetBundleList;
        }
    }
}

/*
 * Presents one master manifest as a content listing. Asset groups and CDN base URLs come straight
 * from the master manifest, while each group's manifest is read from storage on first request and
 * then cached. A group manifest is looked up under its first CDN URL, the same key the manifest
 * service downloads it to. A stored manifest that fails to parse is deleted and null is returned,
 * so a later call can succeed after it is fetched again.
 */
using System.Collections.Generic;
using Alsanor.RawContent.Storage;
using UnityEngine;

namespace Alsanor.RawContent.Listing
{
    public class RemoteContentListing : IContentListing
    {
        /// <summary>
        /// File name of the master manifest; the manifest service matches listings against URLs by
        /// it.
        /// </summary>
        public readonly string MasterManifestFileName;
        readonly MasterManifest _masterManifest;
        readonly IDownloadStorage _manifestStorage;
        readonly Dictionary<string, IManifest> _manifests = new Dictionary<string, IManifest>();

        public RemoteContentListing(string masterManifestFileName, MasterManifest masterManifest, IDownloadStorage manifestStorage)
        {
            MasterManifestFileName = masterManifestFileName;
            _masterManifest = masterManifest;
            _manifestStorage = manifestStorage;
        }

        public List<string> GetAssetGroups()
        {
            return _masterManifest.GetAssetGroups();
        }

        public string[] GetBaseUrls()
        {
            return _masterManifest.cdnBaseUrls;
        }

        public IManifest GetManifestForGroup(string assetGroup)
        {
            IManifest cachedManifest;
            if (_manifests.TryGetValue(assetGroup, out cachedManifest))
            {
                return cachedManifest;    
            }

            // Null when the master manifest doesn't list the group; empty when it has no CDN base
            // URLs.
            var manifestUrls = _masterManifest.GetManifestUrlsForAssetGroup(assetGroup);
            if (manifestUrls == null || manifestUrls.Length == 0)
            {
                return null;
            }

            var firstManifestUrl = manifestUrls[0];
            // Absent from storage means not yet downloaded, so null is returned and nothing is
            // cached.
            if (_manifestStorage.HasFile(firstManifestUrl))
            {
                var manifestContent = _manifestStorage.ReadFileAsText(firstManifestUrl);
                try
                {
                    var manifest = JsonUtility.FromJson<Manifest>(manifestContent);
                    if (manifest != null)
                    {
                        _manifests[assetGroup] = manifest;
                        return manifest;
                    }
                    else
                    {
                        RCLogger.LogError("Manifest could not be loaded: " + firstManifestUrl);
                        _manifestStorage.DeleteFile(firstManifestUrl);
                    }
                }
                catch (System.Exception ex)
                {
                    RCLogger.LogError("Manifest could not be loaded: " + firstManifestUrl + " Ex: " + ex);
                    _manifestStorage.DeleteFile(firstManifestUrl);
                }
            }

            return null;
        }
    }
}

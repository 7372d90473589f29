using System;
using System.Collections.Generic;

namespace Alsanor.RawContent.Listing
{
    /// <summary>
    /// A master manifest references many manifests
    /// and does so by virtue of having a relative url for each asset group. It also lists the cdn urls.
    /// It can be obtained from one of the cdnUrls.
    /// </summary>
    [Serializable]
    public class MasterManifest
    {
        /// <summary>
        /// Base urls of the cdn.
        /// </summary>
        public string[] cdnBaseUrls;

        [UnityEngine.SerializeField]
        SerializedStringDictionary manifests;

        public MasterManifest()
        {
            // empty constructor for serialization/deserialization
        }

        public MasterManifest(string[] cdnBaseUrls, Dictionary<string, string> manifests)
        {
            this.cdnBaseUrls = cdnBaseUrls;
            this.manifests = new SerializedStringDictionary(manifests);
        }
        
        /// <summary>
        /// A new list each call, so callers may remove items without touching the manifest.
        /// </summary>
        public List<string> GetAssetGroups()
        {
            return new List<string>(manifests.GetKeys());
        }

        public string[] GetManifestUrlsForAssetGroup(string assetGroup)
        {
            string manifestRelativeUrl;
            
            if (manifests.GetAsDictionary().TryGetValue(assetGroup, out manifestRelativeUrl))
            {
                var result = new string[cdnBaseUrls.Length];
                for (int i=0;i<cdnBaseUrls.Length;i++)
                {
                    result[i] = cdnBaseUrls[i] + manifestRelativeUrl;
                }
                return result;
            }
            
            return null;
        }
    }
}

using System;
using System.Collections;
using System.Collections.Generic;
using Alsanor.RawContent.Storage;

namespace Alsanor.RawContent.Listing
{
    /// <summary>
    /// A manifest describes the content for an asset group
    /// Manifests are being pulled from master manifest(s), see RemoteContentListing
    /// </summary>
    [Serializable]
    public class Manifest : IManifest
    {
        [UnityEngine.SerializeField]
        string assetGroup;
        /// <summary>
        /// The serialization library used does not serialize dictionaries :(
        /// Therefore arrays are serialized and converted on demand.
        /// </summary>
        [UnityEngine.SerializeField]
        SerializedStringDictionary assets;
        /// <summary>
        /// valueJsons are loosly typed assets that can change without updating the app natively
        /// </summary>
        [UnityEngine.SerializeField]
        SerializedStringDictionary valueJsons;

        public Manifest()
        {
            // empty constructor for serialization/deserialization
        }

        public Manifest(string assetGroup, Dictionary<string, string> assets, Dictionary<string, string> valueJsons)
        {
            this.assetGroup = assetGroup;
            // Both dictionaries must be non-null, since their keys and values are copied straight
            // away.
            this.assets = new SerializedStringDictionary(assets);
            this.valueJsons = new SerializedStringDictionary(valueJsons);
        }

        public string GetAssetGroup()
        {
            return assetGroup;
        }

        public IEnumerable<string> GetAllValueJsonSourcePaths()
        {
            return valueJsons.GetKeys();
        }

        public IEnumerable<string> GetAllAssetSourcePaths()
        {
            return assets.GetKeys();
        }

        /// <summary>
        /// Returns null for an unknown source path rather than throwing.
        /// </summary>
        public string GetAssetUrl(string sourcePath)
        {
            string value;
            if (assets.GetAsDictionary().TryGetValue(sourcePath, out value))
            {
                return value;
            }
            return null;
        }

        /// <summary>
        /// Returns null for an unknown source path rather than throwing.
        /// </summary>
        public string GetValueJson(string sourcePath)
        {
            string value;
            if (valueJsons.GetAsDictionary().TryGetValue(sourcePath, out value))
            {
                return value;
            }
            return null;
        }
    }
}

/*
 * Loads an asset as raw bytes. The operation issues a plain GET, and its result is the downloaded
 * body unchanged.
 */
using UnityEngine;
using UnityEngine.Networking;

namespace Alsanor.RawContent.Loading
{
    /// <summary>
    /// Returns the asset as a byte array.
    /// </summary>
    public class ByteAssetLoadModule : BaseAssetLoadModule
    {
        /// <summary>
        /// Key under which AssetLoader registers this module.
        /// </summary>
        public override System.Type GetTargetType()
        {
            return typeof(byte[]);
        }

        public override IDynamicLoadOperation CreateLoadOperation(string url)
        {
            return new ByteLoadOperation(url);
        }

        private class ByteLoadOperation : BaseAssetLoadModule.UnityWebRequestLoadOperation<byte[]>
        {
            public ByteLoadOperation(string url) : base(url)
            {
            }

            protected override UnityWebRequest CreateRequest(string url)
            {
                return UnityWebRequest.Get(url);
            }

            protected override byte[] GetResult()
            {
                return _request.downloadHandler.data;
            }
        }
    }
}

// Stand-in for UnityEngine.WWW, AssetBundle and Caching (Unity engine): WWW runs on the UnityWebRequest stand-in (file:// and loopback only); a bundle is a plain named holder of its bytes.
using System;
using UnityEngine.Networking;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        internal AssetBundle(string name, byte[] data)
        {
            this.name = name;
            this.data = data;
        }

        internal byte[] data { get; private set; }

        public void Unload(bool unloadAllLoadedObjects)
        {
            data = null;
        }
    }

    public static class Caching
    {
        /// <summary>Nothing is cached here; true, as for an emptied cache.</summary>
        public static bool ClearCache()
        {
            return true;
        }
    }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly UnityWebRequest _request;
        AssetBundle _bundle;

        public WWW(string url)
        {
            this.url = url;
            _request = UnityWebRequest.Get(url);
            _request.SendWebRequest();
        }

        /// <summary>Loads the bundle at url; nothing is cached here, so it is always fetched.</summary>
        public static WWW LoadFromCacheOrDownload(string url, int version, uint crc)
        {
            return new WWW(url);
        }

        /// <summary>Form-encodes text, spaces as '+'.</summary>
        public static string EscapeURL(string s)
        {
            return System.Web.HttpUtility.UrlEncode(s);
        }

        public string url { get; }
        public bool isDone => _request.isDone;
        public override bool keepWaiting => !isDone;

        /// <summary>Null while loading or when it worked; otherwise what went wrong.</summary>
        public string error => isDone && (_request.isNetworkError || _request.isHttpError) ? _request.error : null;

        public byte[] bytes => isDone ? _request.downloadHandler.data ?? new byte[0] : new byte[0];
        public string text => isDone ? _request.downloadHandler.text ?? "" : "";

        /// <summary>The downloaded bundle: a holder named after the URL's file.</summary>
        public AssetBundle assetBundle
        {
            get
            {
                if (_bundle == null && isDone && error == null)
                {
                    _bundle = new AssetBundle(System.IO.Path.GetFileNameWithoutExtension(new Uri(url).AbsolutePath), bytes);
                }
                return _bundle;
            }
        }

        public void Dispose()
        {
            _request.Dispose();
        }
    }
}

/*
 * Configuration asset that holds a CDN base URL, a platform path and an embedded CDNManifest
 * instance.
 */
using UnityEngine;

namespace fenlevio.application
{
    public class CDNConfig : ScriptableObject
    {
        public string baseUrl;
        public string platformPath;

        public CDNManifest bundledCDNManifest = new CDNManifest();
    }
}

/*
 * Keeps one load operation per asset bundle name, creating it from the URL and CRC supplied by the
 * CDN service, and unloads bundles on request. Instance finds the component in the scene or
 * creates it on a GameObject that persists across scene loads. Awake attaches the coroutine runner
 * that each operation receives. SetupCDNService must run before the first LoadAssetBundle for an
 * unseen name, because the URL lookup goes through it. Unload releases the bundle and drops the
 * entry, so a later load starts a new operation.
 */
using System.Collections.Generic;
using UnityEngine;

namespace fenlevio.application
{
    public class AssetBundleManager : MonoBehaviour
    {
        /// <summary>
        /// Keyed by exact, case-sensitive name. A repeat request returns the stored operation,
        /// whatever its state, until Unload removes the entry; the error handler does not remove
        /// it.
        /// </summary>
        private readonly Dictionary<string, AssetBundleLoadOperation> _assetBundleLoadOperations =
            new Dictionary<string, AssetBundleLoadOperation>((System.StringComparer.Ordinal));

        private ICoroutineRunner _coroutineRunner;
        private int _applicationVersionCode;
        private ICDNService _cdnService;
        
        public static AssetBundleManager Instance
        {
            get
            {
                // FindObjectOfType runs on every access, because the result is not cached in a
                // field.
                var behaviour = FindObjectOfType<AssetBundleManager>();
                if (behaviour == null)
                {
                    var oldGo = new GameObject("AssetBundleManager");
                    // The GameObject is created only when the scene has no manager, and it
                    // outlives scene changes.
                    GameObject.DontDestroyOnLoad(oldGo);
                    behaviour = oldGo.AddComponent<AssetBundleManager>();
                }

                return behaviour;
            }
        }

        private void Awake()
        {
            // AddComponent runs Awake at once, so a manager created through Instance already has
            // its runner.
            _coroutineRunner = gameObject.AddComponent<CoroutineRunner>();
        }

        public void SetupCDNService(ICDNService cdnService)
        {
            _cdnService = cdnService;
        }

        public AssetBundleLoadOperation LoadAssetBundle(string assetBundleName)
        {
            if (_assetBundleLoadOperations.ContainsKey(assetBundleName))
            {
                return _assetBundleLoadOperations[assetBundleName];
            }

            uint crc;
            string url = _cdnService.GetURLForAssetBundle(assetBundleName, out crc);
            // The lambda captures the bundle name, so the error handler clears state for the
            // bundle that failed.
            var bundleLoadOperation = new AssetBundleLoadOperation(_coroutineRunner, url, crc, () => { OnLoadError(assetBundleName); });
            _assetBundleLoadOperations[assetBundleName] = bundleLoadOperation;

            return bundleLoadOperation;
        }

        private void OnLoadError(string assetBundleName)
        {
            // Caching.ClearCache empties Unity's whole bundle cache, not just this bundle's entry.
            Caching.ClearCache();
            _cdnService.DeleteAssetBundle(assetBundleName);
            _cdnService.ResetFileAvailabilityCache();
        }

        public void Unload(string assetBundleName, bool unloadAllLoadedObjects)
        {
            SBDebug.AddBreadcrumb("Unload Assetbundle: " + assetBundleName);

            if (_assetBundleLoadOperations.ContainsKey(assetBundleName))
            {
                AssetBundleLoadOperation bundleLoadOperation = _assetBundleLoadOperations[assetBundleName];
                if (bundleLoadOperation.AssetBundle != null)
                {
                    // AssetBundle is null while loading or after a failure; then only the
                    // dictionary entry is dropped.
                    bundleLoadOperation.AssetBundle.Unload(unloadAllLoadedObjects);
                }

                _assetBundleLoadOperations.Remove(assetBundleName);
            }
            else
            {
                SBDebug.LogError("Don't have asset bundle loaded", assetBundleName);
            }
        }
    }
}

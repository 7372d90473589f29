/*
 * Works out where each asset bundle of a package comes from and drives its download. Setup must
 * run first: it sets the URL parts, both manifests, the storage folder and the DownloadService,
 * and before that queueing only logs a warning. Availability, progress and failure queries walk
 * the package's bundles in the runtime manifest and ask storage or the download service about each
 * bundle's CDN URL. Low priority requests wait in a list that Update drains one package per frame,
 * once no marked package is downloading.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace fenlevio.application
{
	/// <summary>
	/// Asset bundles by package. A bundle is available when the app ships it (streaming-assets
	/// manifest, same crc) or when it has been downloaded from the CDN into the downloads folder.
	/// Packages marked for download have their missing bundles queued on the download service.
	/// CDN URLs are baseUrl + platformPath + "/" + the bundle's file path (CDNConfig).
	/// </summary>
	public class CDNService : MonoBehaviour, ICDNService
	{
		public enum DownloadPriority
		{
			Low,
			Normal,
			High
		}

		/// <summary>
		/// 10 × 1024 × 1024 = 10,485,760 bytes; IsOutOfDiskSpace reports true below this.
		/// </summary>
		private const ulong MIN_FREE_DISK_SPACE_BYTES = 10 * 1024 * 1024;

		private static CDNService _instance;

		private string _baseUrl = string.Empty;
		private string _platformPath = string.Empty;
		private RuntimeCDNManifest _manifest = new RuntimeCDNManifest();
		private RuntimeCDNManifest _streamingAssetsManifest = new RuntimeCDNManifest();
		private readonly IDownloadStorage _downloadStorage = new DownloadStorage();
		/// <summary>
		/// Nothing here removes a package from this set, and IsAnyDownloadRunning checks only
		/// packages in it.
		/// </summary>
		private readonly HashSet<string> _packagesMarkedForDownload = new HashSet<string>(StringComparer.Ordinal);
		private readonly List<string> _lowPriorityPackages = new List<string>();
		private DownloadService _downloadService;

		/// <summary>
		/// Falls back to a scene search when no instance has woken yet or the stored one has been
		/// destroyed.
		/// </summary>
		public static CDNService Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = FindObjectOfType<CDNService>();
				}
				return _instance;
			}
		}

		/// <summary>
		/// The download settings of the current balancing, or the defaults before configs are up.
		/// </summary>
		public static CDNDownloadSettings CheckedGetCDNDownloadSettings()
		{
			// Until the config service is set up, a freshly constructed settings object is
			// returned instead.
			ApplicationServicesHolder services = ApplicationServicesHolder.FindInstance();
			if (services != null && services.ConfigService != null && services.ConfigService.IsSetup())
			{
				return services.ConfigService.GetConfig<GeneralConfig>().cdnDownloadSettings;
			}
			return new CDNDownloadSettings();
		}

		private void Awake()
		{
			_instance = this;
		}

		private void OnDestroy()
		{
			if (_instance == this)
			{
				_instance = null;
			}
		}

		public void Setup(string baseUrl, string platformPath, CDNManifest bundledCDNManifest, CDNManifest streamingAssetsManifest)
		{
			_baseUrl = baseUrl ?? string.Empty;
			_platformPath = platformPath ?? string.Empty;
			// Null manifests become empty ones, so later lookups simply find nothing.
			_manifest = new RuntimeCDNManifest(bundledCDNManifest ?? new CDNManifest());
			_streamingAssetsManifest = new RuntimeCDNManifest(streamingAssetsManifest ?? new CDNManifest());
			_downloadStorage.EnsureBasePathExists();
			// The DownloadService is added only once; calling Setup again reuses it.
			if (_downloadService == null)
			{
				_downloadService = gameObject.AddComponent<DownloadService>();
			}
		}

		public void ResetFileAvailabilityCache()
		{
			_downloadStorage.ResetFileAvailabilityCache();
		}

		public bool HasPackageAvailable(string packageName)
		{
			foreach (string assetBundleName in _manifest.CheckedGetAssetBundlesInPackage(packageName))
			{
				if (!HasAssetBundleAvailable(assetBundleName))
				{
					return false;
				}
			}
			// Even with every bundle present, the package must also be listed in packagesListing,
			// so an unlisted name reports false.
			return _manifest.packagesListing.ContainsKey(packageName);
		}

		public bool IsDownloadingPackage(string packageName)
		{
			if (_downloadService == null)
			{
				return false;
			}
			foreach (string assetBundleName in _manifest.CheckedGetAssetBundlesInPackage(packageName))
			{
				if (_downloadService.IsDownloadScheduled(GetCDNUrl(assetBundleName)))
				{
					return true;
				}
			}
			return false;
		}

		public bool IsOutOfDiskSpace()
		{
			return _downloadStorage.GetFreeDiskSpace() < MIN_FREE_DISK_SPACE_BYTES;
		}

		/// <summary>
		/// From 0 to 1 over the package's bundles; bundles already there count as done.
		/// </summary>
		public float PackageDownloadProgress(string packageName)
		{
			List<string> assetBundleNames = _manifest.CheckedGetAssetBundlesInPackage(packageName);
			if (assetBundleNames.Count == 0)
			{
				// A package without bundles is all-or-nothing: 1 when available, otherwise 0.
				return HasPackageAvailable(packageName) ? 1f : 0f;
			}
			float progress = 0f;
			foreach (string assetBundleName in assetBundleNames)
			{
				if (HasAssetBundleAvailable(assetBundleName))
				{
					progress += 1f;
				}
				else if (_downloadService != null)
				{
					progress += _downloadService.GetProgressForDownload(GetCDNUrl(assetBundleName));
				}
			}
			// Example: 4 bundles, 2 already present, one reported at 0.5 and one not started give
			// (1 + 1 + 0.5 + 0) / 4 = 0.625.
			return progress / assetBundleNames.Count;
		}

		public bool DidPackageDownloadFailRecently(string packageName)
		{
			if (_downloadService == null)
			{
				return false;
			}
			foreach (string assetBundleName in _manifest.CheckedGetAssetBundlesInPackage(packageName))
			{
				if (_downloadService.DidDownloadFailRecently(GetCDNUrl(assetBundleName)))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// High and normal priority downloads are queued at once; low priority ones wait until no
		/// other download is running.
		/// </summary>
		public void MarkPackageForDownload(string packageName, DownloadPriority priority)
		{
			_packagesMarkedForDownload.Add(packageName);
			// A low priority package is queued at once when nothing marked is downloading; it
			// waits only while another download runs, and it is marked either way.
			if (priority == DownloadPriority.Low && IsAnyDownloadRunning())
			{
				if (!_lowPriorityPackages.Contains(packageName))
				{
					_lowPriorityPackages.Add(packageName);
				}
				return;
			}
			QueueMissingAssetBundles(packageName);
		}

		public bool IsPackageMarkedForDownload(string packageName)
		{
			return _packagesMarkedForDownload.Contains(packageName);
		}

		public string GetURLForAssetBundle(string assetBundleName, out uint crc32)
		{
			// crc32 comes from the runtime manifest and stays 0 when the bundle is not listed
			// there.
			_manifest.crc32s.TryGetValue(assetBundleName, out crc32);
			// Lookup order: the shipped copy, then a downloaded file, then the remote CDN URL.
			string streamingAssetsUrl = GetStreamingAssetsUrl(assetBundleName);
			if (streamingAssetsUrl != null)
			{
				return streamingAssetsUrl;
			}
			string cdnUrl = GetCDNUrl(assetBundleName);
			string downloadedUrl = _downloadStorage.GetFileURLForDownloadedAssetBundle(cdnUrl);
			return downloadedUrl ?? cdnUrl;
		}

		public string ConvertToFallbackUrl(string url)
		{
			string fallbackBaseUrl = CheckedGetCDNDownloadSettings().fallbackBaseUrl;
			// Only URLs that start with the base URL are rewritten, e.g. base "cdnA/" and
			// "cdnA/ios/x" give fallbackBaseUrl + "ios/x"; with an empty base URL the input comes
			// back unchanged.
			if (!string.IsNullOrEmpty(_baseUrl) && url.StartsWith(_baseUrl, StringComparison.Ordinal))
			{
				return fallbackBaseUrl + url.Substring(_baseUrl.Length);
			}
			return url;
		}

		/// <summary>
		/// Deletes every downloaded file that no bundle of the current manifest uses.
		/// </summary>
		public void RemoveUnusedFiles()
		{
			List<string> whitelist = new List<string>();
			// The keep list covers every bundle in the file mapping, including ones the app also
			// ships.
			foreach (string assetBundleName in _manifest.fileMapping.Keys)
			{
				whitelist.Add(_downloadStorage.PersistentPathForUrl(GetCDNUrl(assetBundleName)));
			}
			StartCoroutine(_downloadStorage.RemoveUnusedFilesRoutine(whitelist));
		}

		public void CI_DeleteDownloads()
		{
			_downloadStorage.CI_DeleteDownloads();
			_downloadStorage.ResetFileAvailabilityCache();
		}

		public void DeleteAssetBundle(string assetBundleName)
		{
			_downloadStorage.DeleteAssetBundle(GetCDNUrl(assetBundleName));
		}

		public IDownloadStorage CI_GetDownloadStorage()
		{
			return _downloadStorage;
		}

		public RuntimeCDNManifest CI_GetManifest()
		{
			return _manifest;
		}

		private void Update()
		{
			// At most one deferred package is queued per frame, first in first out, and only while
			// no marked package is downloading.
			if (_lowPriorityPackages.Count > 0 && !IsAnyDownloadRunning())
			{
				string packageName = _lowPriorityPackages[0];
				_lowPriorityPackages.RemoveAt(0);
				QueueMissingAssetBundles(packageName);
			}
		}

		private bool IsAnyDownloadRunning()
		{
			foreach (string packageName in _packagesMarkedForDownload)
			{
				if (IsDownloadingPackage(packageName))
				{
					return true;
				}
			}
			return false;
		}

		private void QueueMissingAssetBundles(string packageName)
		{
			// Before Setup nothing is queued, but the package stays marked.
			if (_downloadService == null)
			{
				SBDebug.LogWarning("Package marked for download before CDN setup", packageName);
				return;
			}
			foreach (string assetBundleName in _manifest.CheckedGetAssetBundlesInPackage(packageName))
			{
				// Bundles already shipped or downloaded are skipped, so marking a complete package
				// queues nothing.
				if (!HasAssetBundleAvailable(assetBundleName))
				{
					string url = GetCDNUrl(assetBundleName);
					_downloadService.DownloadFile(url, _downloadStorage.PersistentPathForUrl(url));
				}
			}
		}

		private bool HasAssetBundleAvailable(string assetBundleName)
		{
			return GetStreamingAssetsUrl(assetBundleName) != null || _downloadStorage.HasFileDownloaded(GetCDNUrl(assetBundleName));
		}

		/// <summary>
		/// The shipped copy's URL when the app ships this bundle with the crc the manifest wants.
		/// </summary>
		private string GetStreamingAssetsUrl(string assetBundleName)
		{
			string filePath;
			if (!_streamingAssetsManifest.fileMapping.TryGetValue(assetBundleName, out filePath))
			{
				return null;
			}
			uint wantedCrc;
			uint shippedCrc;
			// A shipped copy is rejected only when both manifests give a crc and the two differ; a
			// missing crc on either side accepts it.
			if (_manifest.crc32s.TryGetValue(assetBundleName, out wantedCrc)
				&& _streamingAssetsManifest.crc32s.TryGetValue(assetBundleName, out shippedCrc)
				&& wantedCrc != shippedCrc)
			{
				return null;
			}
			return "file://" + System.IO.Path.Combine(Application.streamingAssetsPath, filePath);
		}

		private string GetCDNUrl(string assetBundleName)
		{
			string filePath;
			if (!_manifest.fileMapping.TryGetValue(assetBundleName, out filePath))
			{
				// A bundle missing from the file mapping uses its own name as the file path.
				filePath = assetBundleName;
			}
			// Trailing slashes are trimmed so "ios" and "ios/" both give "ios/"; the base URL is
			// used exactly as given, with no separator added after it.
			string platformPath = string.IsNullOrEmpty(_platformPath) ? string.Empty : _platformPath.TrimEnd('/') + "/";
			return _baseUrl + platformPath + filePath;
		}
	}
}

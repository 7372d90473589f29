using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace fenlevio.application
{
	/// <summary>
	/// Reads content assets by path ("CityConfigs/01_SF_config", "Levels/L001_T1"), newest source
	/// first: the packages' downloaded asset bundles (a bundle file here is a JSON object from
	/// asset path to the asset's text, or "base64:" and the bytes for binary assets), then a CDN on
	/// this machine serving the asset as a file, then the content shipped with the app (a
	/// Resources text asset of that path).
	/// </summary>
	public static class ContentAssets
	{
		private const string BASE64_PREFIX = "base64:";
		private const string FILE_SCHEME = "file://";
		private const string CDN_CONFIG_PATH = "CDNConfig";
		private const string CDN_URL_ENVIRONMENT_VARIABLE = "GAME_CDN_URL";

		private static readonly Dictionary<string, JObject> _bundleCache = new Dictionary<string, JObject>(StringComparer.Ordinal);

		/// <summary>
		/// The asset's bytes from the app's own content or from a downloaded bundle of the package
		/// (any package when packageName is null); null when it is nowhere.
		/// </summary>
		public static byte[] ReadBytes(string packageName, string assetPath)
		{
			string value = FindInBundles(packageName, assetPath);
			if (value != null)
			{
				return value.StartsWith(BASE64_PREFIX, StringComparison.Ordinal)
					? Convert.FromBase64String(value.Substring(BASE64_PREFIX.Length))
					: System.Text.Encoding.UTF8.GetBytes(value);
			}
			byte[] served = ReadFromContentFolder(assetPath);
			if (served != null)
			{
				return served;
			}
			TextAsset bundled = Resources.Load<TextAsset>(assetPath);
			return bundled != null ? bundled.bytes : null;
		}

		/// <summary>
		/// The CDN's base URL: the CDN config's, or the GAME_CDN_URL setting where it is given.
		/// </summary>
		public static string GetContentBaseUrl()
		{
			string url = Environment.GetEnvironmentVariable(CDN_URL_ENVIRONMENT_VARIABLE);
			if (string.IsNullOrEmpty(url))
			{
				CDNConfig config = Resources.Load<CDNConfig>(CDN_CONFIG_PATH);
				url = config != null ? config.baseUrl : null;
			}
			return url;
		}

		/// <summary>
		/// A CDN on this machine (file:// base URL) also serves single assets as files: the asset
		/// path, with ".json" for text assets or as it is for others.
		/// </summary>
		private static byte[] ReadFromContentFolder(string assetPath)
		{
			string baseUrl = GetContentBaseUrl();
			if (string.IsNullOrEmpty(baseUrl) || !baseUrl.StartsWith(FILE_SCHEME, StringComparison.Ordinal))
			{
				return null;
			}
			string root = new Uri(baseUrl).LocalPath;
			foreach (string candidate in new[] { assetPath + ".json", assetPath + ".bytes", assetPath })
			{
				string path = Path.Combine(root, candidate);
				if (File.Exists(path))
				{
					return File.ReadAllBytes(path);
				}
			}
			return null;
		}

		public static string ReadText(string packageName, string assetPath)
		{
			byte[] bytes = ReadBytes(packageName, assetPath);
			return bytes == null ? null : System.Text.Encoding.UTF8.GetString(bytes);
		}

		/// <summary>
		/// The asset as an object of T, read from its JSON; null when missing or unreadable.
		/// </summary>
		public static T ReadJson<T>(string packageName, string assetPath) where T : class
		{
			string text = ReadText(packageName, assetPath);
			if (text == null)
			{
				return null;
			}
			try
			{
				return JsonConvert.DeserializeObject<T>(text);
			}
			catch (Exception e)
			{
				SBDebug.LogError(e, "Content asset is not a " + typeof(T).Name + ": " + assetPath);
				return null;
			}
		}

		/// <summary>
		/// Forgets the read bundles, for when downloads were deleted or replaced.
		/// </summary>
		public static void ClearCache()
		{
			_bundleCache.Clear();
		}

		private static string FindInBundles(string packageName, string assetPath)
		{
			CDNService cdn = CDNService.Instance;
			if (cdn == null)
			{
				return null;
			}
			RuntimeCDNManifest manifest = cdn.CI_GetManifest();
			IEnumerable<string> assetBundleNames = packageName != null && manifest.packagesListing.ContainsKey(packageName)
				? (IEnumerable<string>)manifest.packagesListing[packageName]
				: manifest.fileMapping.Keys;
			foreach (string assetBundleName in assetBundleNames)
			{
				uint crc;
				JObject bundle = ReadBundle(cdn.GetURLForAssetBundle(assetBundleName, out crc));
				JToken asset = bundle != null ? bundle[assetPath] : null;
				if (asset != null && asset.Type == JTokenType.String)
				{
					return (string)asset;
				}
			}
			return null;
		}

		/// <summary>
		/// A bundle that is on this device (shipped or downloaded); null for one still on the CDN.
		/// </summary>
		private static JObject ReadBundle(string url)
		{
			if (url == null || !url.StartsWith(FILE_SCHEME, StringComparison.Ordinal))
			{
				return null;
			}
			JObject bundle;
			if (_bundleCache.TryGetValue(url, out bundle))
			{
				return bundle;
			}
			string path = new Uri(url).LocalPath;
			if (!File.Exists(path))
			{
				return null;
			}
			try
			{
				bundle = JObject.Parse(File.ReadAllText(path));
			}
			catch (Exception e)
			{
				SBDebug.LogError(e, "Asset bundle is unreadable: " + url);
				bundle = new JObject();
			}
			_bundleCache[url] = bundle;
			return bundle;
		}
	}
}

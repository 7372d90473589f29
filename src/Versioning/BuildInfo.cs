/*
 * Reads build metadata from a JSON text resource and formats it for a debug display, falling back
 * to a default struct when the resource is absent.
 */
using System;
using UnityEngine;
using Alsanor.LitJSON;
using fenlevio;
using fenlevio.foundation;
using fenlevio.application;

namespace Versioning {
	public struct BuildInfo
	{
		private const string FILE_NAME = "Config/BuildInfo";
		
		public string bundleIdentifer;
		public int androidVersionCode;
		public string iOSBuildNumber;
		public string googleAnalyticsId;
		public string resolutionOfBundledContent;
		public DateTime buildDate;

		public static BuildInfo Load()
		{
			TextAsset configTextAsset = Resources.Load<TextAsset>(FILE_NAME);
			if (!configTextAsset) {
				// The default value leaves bundleIdentifer null, which GetDebugOptionsInfo treats
				// as missing build info.
				return new BuildInfo();
			}

			return JsonMapper.ToObject<BuildInfo>(configTextAsset.text);			
		}
		
		public static void Save(BuildInfo buildInfo)
		{			
		}

		public static string GetDebugOptionsInfo()
		{
			BuildInfo info = Load();
			string bundleString = string.Empty;
			if (info.bundleIdentifer == null) {
				bundleString = "No valid build info";
			} else {
				bundleString = string.Format("{0}\n{1}\n{2}",
						info.bundleIdentifer,
						info.GetBuildNumberString(),
						info.buildDate.ToString());
			}
			return bundleString;
		}

		public string GetBuildNumberString()
		{
			string versionString = string.Empty;
			// Without an iOS build number, combines the bundled version, the Android version code
			// and the content resolution; for example, 1.2.3 with code 42 and sd gives "1.2.3
			// (42-sd)".
			if (string.IsNullOrEmpty(iOSBuildNumber)) {
				versionString = string.Format("{0} ({1}-{2})", Version.Load().ToString(), androidVersionCode.ToString(), resolutionOfBundledContent);
			} else {
				versionString = iOSBuildNumber;
			}
			return versionString;
		}
	}
}

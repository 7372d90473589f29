 /*
  * Parses a major.minor.build version from a text resource and caches it per resource path. It
  * also offers padded string forms and an integer encoding used for ordering comparisons. Load and
  * LoadConfigVersion share one cached parse through LoadInternal.
  */
 using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

namespace Versioning {
	public struct Version
	{
		private static readonly Dictionary<string, Version> _versionCache = new Dictionary<string, Version>();
		
		public const string VERSION_FILE_NAME = "Config/Version";
		private const int BUILD_DIGITS = 3;
		
		private const int MINOR_DIGITS = 2;
		/// <summary>
		/// Requires exactly three dot-separated digit runs; because $ also matches before a final
		/// newline, a single trailing newline is accepted.
		/// </summary>
		private static readonly Regex rexVersionNumber = new Regex(@"^(?<major>[0-9]+)\.(?<minor>[0-9]+)\.(?<build>[0-9]+)$");
		
		public int major;
		public int minor;
		public int build;		
		
		public Version(int major, int minor, int build)
		{
			this.major = major;
			this.minor = minor;
			this.build = build;
		}
		public int VersionAsNumber {
			get {
				return GetVersionAsNumber(major, minor, build);
			}
		}
		public string ToPaddedShortString()
		{
			return string.Format(String.Concat("{0}.{1:D", MINOR_DIGITS, "}"), major, minor);
		}
		public override string ToString()
		{
			return string.Format("{0}.{1}.{2}", major, minor, build);
		}
		public string ToPaddedString()
		{
			// Pads minor to two digits and build to three, so 1.2.3 becomes "1.02.003".
			return string.Format(String.Concat("{0}.{1:D", MINOR_DIGITS, "}.{2:D", BUILD_DIGITS ,"}"), major, minor, build);
		}
		
		public static int GetVersionAsNumber(int major, int minor, int build)
		{
			// Encodes major*100000 + minor*1000 + build, so 1.2.3 gives 102003; the ordering stays
			// correct only while minor is below 100 and build is below 1000.
			return major*ShiftBy(5)+minor*ShiftBy(3)+build;
		}
		public int GetAsNumber()
		{
			return GetVersionAsNumber(major, minor, build);
		}
		private static int ShiftBy(int e)
		{
			return (int)Mathf.Pow(10, e);
		}
		
		public bool IsLowerThan(Version other)
		{
			int thisNumber = GetAsNumber();
			int otherNumber = other.GetAsNumber();
			
			return thisNumber < otherNumber;
		}
		public static Version Load()
		{
			return LoadInternal(VERSION_FILE_NAME);
		}

		public static Version LoadConfigVersion()
		{
			Version version = LoadInternal(VERSION_FILE_NAME);
			// Drops the build part, so a bundled 1.2.3 yields 1.2.0.
			Version configVersion = new Version(version.major, version.minor, 0);
			return configVersion;
		}
		
		private static Version LoadInternal(string fileName)
		{	
			// The parse is stored only on success, so the resource is read once per path.
			if (!_versionCache.ContainsKey(fileName))
			{
				TextAsset textAsset = Resources.Load<TextAsset>(fileName);

				try
				{
					_versionCache[fileName] = GetVersionFromString(textAsset.text);
				}
				catch (Exception e)
				{
					UnityEngine.Debug.LogError(e);
				}
			}
			
			return _versionCache[fileName];
		}

		public static Version GetVersionFromString(string versionString)
		{
			Version version;
			version = new Version ();

			var matchVersionNumber = rexVersionNumber.Match(versionString);
			if (matchVersionNumber.Success)
			{
				// Int32.Parse throws OverflowException for digit runs too large for an int.
				version.major = Int32.Parse(matchVersionNumber.Groups["major"].Value);
				version.minor = Int32.Parse(matchVersionNumber.Groups["minor"].Value);
				version.build = Int32.Parse(matchVersionNumber.Groups["build"].Value);
			}
			else
			{
				throw new System.ArgumentException("Could not be parsed as version string: " + versionString);
			}
			return version;
		}
	}
}

/*
 * Holds a serialized product name and derives a platform-specific product id from it when read.
 */
using System;
using UnityEngine;

namespace fenlevio.application
{
	[Serializable]
	public class ExtraShopConfig
	{
		public string extendedLivesProductName;

		//This is not serialized
		public string ExtendedLivesProductId => PlatformProductsFormatter.Format(extendedLivesProductName);
	}

	internal static class PlatformProductsFormatter
	{
		/// <summary>
		/// Null or empty names come back unchanged. On iOS the name is prefixed with the bundle id,
		/// so "lives" with bundle "a.b" gives "a.b.lives"; every other platform gets the name
		/// unchanged.
		/// </summary>
		public static string Format(string productName)
		{
			if(String.IsNullOrEmpty(productName))
			{
				return productName;
			}
			switch (Application.platform)
			{
				case RuntimePlatform.Android:
					return productName;
				case RuntimePlatform.IPhonePlayer:
					return $"{SbsEnvironment.CurrentBundleIdentifier}.{productName}";
			}
			return productName;
		}
	}
}

/*
 * Describes a bundled asset resolution by name, scale factor, an Android version code element and
 * optional Android screen size qualifiers, with three shared presets: an empty default, HD at full
 * scale and SD at half scale.
 */
using fenlevio;

namespace fenlevio
{
	public struct AssetResolution
	{
		private static readonly string[] ANDROID_SD_SCREEN_SIZES = new[]
		{
			"normal.ldpi",
			"normal.mdpi",
			"normal.213",
			"normal.hdpi",
			"normal.400",
			"normal.xhdpi",
			"large.ldpi",
			"large.mdpi",
			"large.213",
			"large.hdpi",
			"xlarge.ldpi",
			"xlarge.mdpi"
		};

		public string name;
		public float scaleFactor;
		public int androidVersionCodeElement;
		public string[] androidScreenSizes;

		/// <summary>
		/// The default struct has a null name and null screen sizes, and zero for both the scale
		/// and the element.
		/// </summary>
		public static readonly AssetResolution NONE = new AssetResolution();
		public static readonly AssetResolution HD = new AssetResolution("hd", 1f, 1, null);
		public static readonly AssetResolution SD_WITH_SCALED_HD_ASSETS = new AssetResolution("sd", 0.5f, 2, ANDROID_SD_SCREEN_SIZES);

		public AssetResolution(string name, float scaleFactor, int androidVersionCodeElement, string[] androidScreenSizes)
		{
			this.name = name;
			this.scaleFactor = scaleFactor;
			this.androidVersionCodeElement = androidVersionCodeElement;
			this.androidScreenSizes = androidScreenSizes;
		}
	}
}

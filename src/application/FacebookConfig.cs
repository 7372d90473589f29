/*
 * Holds the Facebook Graph API version string used by this config.
 */
namespace fenlevio.application
{
	using System;

	[Serializable]
	public class FacebookConfig : IConfig
	{
		public string graphAPIVersion = "v3.0";
	}
}

/*
 * Holds the GDPR popup settings: a version number, terms and policy links with flags that block
 * changes to each, and localization JSON strings keyed by name.
 */
namespace fenlevio.application
{
	using System;
	using System.Collections.Generic;

	[Serializable]
	public class GDPRPopupConfig : IConfig
	{
		public long version;
		public string termsLink;
		public string policyLink;
		public bool doNotModifyTermsLink;
		public bool doNotModifyPolicyLink;
		public Dictionary<string, string> localizationJsons = new Dictionary<string, string>();

	}
}

/*
 * Serializable list of master manifest URLs, empty by default rather than null.
 */
using System;
using System.Collections.Generic;

namespace fenlevio.application
{
	[Serializable]
	public class RawContentConfig : IConfig
	{
		public List<string> masterManifestUrls = new List<string>();
	}
}

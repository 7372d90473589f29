using System;
using System.Collections.Generic;

namespace fenlevio.application
{
	/// <summary>
	/// The player's A/B test groups for timed events: test id to group name.
	/// </summary>
	[Serializable]
	public class TimedEventABTestsConfig : IConfig
	{
		public Dictionary<string, string> groups = new Dictionary<string, string>(StringComparer.Ordinal);
	}
}

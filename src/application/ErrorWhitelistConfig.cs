/*
 * Holds three lists of allowed entries, matched by error class, by error message and by substrings
 * found in the stack trace.
 */
namespace fenlevio.application
{
	using System;
	using System.Collections.Generic;

	[Serializable]
	public class ErrorWhitelistConfig : IConfig
	{
		public List<string> allowedErrorClasses = new List<string>();
		public List<string> allowedErrorMessages = new List<string>();
		public List<string> allowedSubstringsInStacktrace = new List<string>();
	}
}

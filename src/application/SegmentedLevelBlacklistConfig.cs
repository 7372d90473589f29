/*
 * Serializable list of segmented level names to exclude, empty by default rather than null.
 */
using System;
using System.Collections.Generic;

namespace fenlevio.application
{
	[Serializable]
	public class SegmentedLevelBlacklistConfig : IConfig
	{
		public List<string> segmentedLevelBlacklist = new List<string>();
	}
}

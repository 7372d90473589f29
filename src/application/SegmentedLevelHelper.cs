/*
 * Derives a hash identifier for segmented levels from their names.
 */
using Alsanor.Core.Utilities;

namespace fenlevio.application
{
	public static class SegmentedLevelHelper
	{
		/// <summary>
		/// Adds the "!!!SEG:" prefix only when it is missing, so prefixed and bare names yield the
		/// same hash, which is "seg:" followed by the MD5 string of the prefixed name.
		/// </summary>
		public static string GetSegmentedLevelHash(string levelName)
		{
			//Protect against double prepending
			bool levelNameAlreadyPrepended = levelName.StartsWith("!!!SEG:");
			string preparedLevelName = levelNameAlreadyPrepended ? levelName : "!!!SEG:" + levelName;
			string md5 = CryptoUtils.GetMD5String(preparedLevelName);
			return "seg:" + md5;
		}

		/// <summary>
		/// Names without the prefix leave segmentedLevelNameHash untouched.
		/// </summary>
		public static void AssignSegmentedLevelNameHash(ref GameplayStartParameters parameters)
		{
			string levelName = parameters.levelName;

			//Handle segmented level with hash to improve level name uniqueness
			if (levelName.StartsWith("!!!SEG:"))
			{
				parameters.segmentedLevelNameHash = GetSegmentedLevelHash(levelName);
			}
		}
	}
}

/*
 * Builds level and segment file names by prefixing a sanitized, lower-cased form of the name with
 * lvl_ or seg_.
 */
using System;

namespace fenlevio.gameplay.config
{
    public static class LevelConfigByteSerializationDefinitions
    {
        private static string SanitizeFilenameElement(string s)
        {
            // Output keeps the input length, each character either staying or becoming an
            // underscore; example: "Level 1" becomes "level_1", so the file name is lvl_level_1.
            var chars = s.ToLowerInvariant().ToCharArray();
            var sanitizedChars = new char[chars.Length];
            for (var i = 0; i < chars.Length; i++)
            {
                var c = chars[i];
                if ((c >= 'a' && c < 'z') || (c >= '0' && c <= '9') || c == '-')
                {
                    sanitizedChars[i] = c;
                }
                else
                {
                    sanitizedChars[i] = '_';
                }
            }

            return new string(sanitizedChars);
        }

        public static string LevelFileNameFor(string levelName)
        {
            return string.Format("lvl_{0}", SanitizeFilenameElement(levelName));
        }

        public static string LevelSegmentFileNameFor(string levelSegmentName)
        {
            return string.Format("seg_{0}", SanitizeFilenameElement(levelSegmentName));
        }
    }
}

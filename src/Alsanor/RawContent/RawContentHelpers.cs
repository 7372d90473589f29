using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace Alsanor.RawContent
{
    public static class RawContentHelpers
    {
        private const string FILE_SCHEME = "file://";

        public static string GetMd5Hash(string input)
        {
            // Calculate MD5 sum of string
            byte[] ascii = Encoding.UTF8.GetBytes(input);
            // Hashes the UTF-8 bytes of the string.
            return GetMd5Hash(ascii);
        }

        /// <summary>
        /// Returns the 16-byte MD5 digest as 32 lowercase hex characters, two per byte via "x2".
        /// </summary>
        public static string GetMd5Hash(byte[] input)
        {
            byte[] hash = MD5.Create().ComputeHash(input);

            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < hash.Length; i++)
            {
                sb.Append(hash[i].ToString("x2"));
            }
            return sb.ToString();
        }

        /// <summary>
        /// Lowercases the string, then replaces every character outside a–z, 0–9, '-' and '.' with
        /// '_', keeping the length. Example: "My File#1.PNG" becomes "my_file_1.png".
        /// </summary>
        public static string SanitizeFilenameElement(string s)
        {
            // lower case all
            var chars = s.ToLowerInvariant().ToCharArray();

            // look for only allowed characters
            var newChars = new char[chars.Length];
            for (int i=0;i<chars.Length;i++)
            {
                char fileChar = chars[i];
                if ((fileChar >= 'a' && fileChar <= 'z') ||
                    (fileChar >= '0' && fileChar <= '9') ||
                    fileChar == '-' || fileChar == '.')
                {
                    newChars[i] = fileChar;
                }
                else
                {
                    newChars[i] = '_';
                }
            }
            return new string(newChars);
        }

        public static string GetFileNameFromUrl(string url)
        {
            return Path.GetFileName(url);
        }

        public static string MakeFileUrl(string path)
        {
            if (Application.platform == RuntimePlatform.WindowsEditor ||
                Application.platform == RuntimePlatform.WindowsPlayer)
            {
                return (new System.Uri(path)).ToString();
            }
            else
            {
                return FILE_SCHEME + path;
            }
        }

        /// <summary>
        /// This takes path such as "file:///Users/jdoe/Library/Developer/CoreSimulator/Devices/4AC2EF87-FC32-42CB-A1E6-4793E77B1E85/data/Containers/Data/Application/B54B1870-9DC5-4A79-9A8E-F06D99B13E09//raw_content/bundles/53a889a1372222443c90ac24224e7afd"
        /// and return "/Users/jdoe/Library/Developer/CoreSimulator/Devices/4AC2EF87-FC32-42CB-A1E6-4793E77B1E85/data/Containers/Data/Application/B54B1870-9DC5-4A79-9A8E-F06D99B13E09//raw_content/bundles/53a889a1372222443c90ac24224e7afd".
        /// </summary>
        public static string MakePathFromFileUrl(string fileUrl)
        {
            if (Application.platform == RuntimePlatform.WindowsEditor ||
                Application.platform == RuntimePlatform.WindowsPlayer)
            {
                var uri = new System.Uri(fileUrl);
                return uri.LocalPath;
            }
            else
            {
                for (int i=0;i<FILE_SCHEME.Length;i++)
                {
                    if (fileUrl[i] != FILE_SCHEME[i])
                    {
                        throw new RawContentException("Not a file url: " + fileUrl);
                    }
                }
                return fileUrl.Substring(FILE_SCHEME.Length);
            }
        }
    }
}

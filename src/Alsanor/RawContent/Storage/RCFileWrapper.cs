/*
 * Thin wrappers over System.IO.File that catch every exception, log it through RCLogger.LogError
 * and carry on, so file errors never reach the caller.
 */
namespace Alsanor.RawContent.Storage
{
    using System;
    using System.IO;

    public static class RCFileWrapper
    {
        public static bool Exists(string path)
        {
            // Stays false if the check throws, so a failing check reads the same as a missing
            // file.
            bool result = false;

            try
            {
                result = File.Exists(path);
            }
            catch (Exception e)
            {
                RCLogger.LogError(e);
            }

            return result;
        }

        public static string ReadAllText(string path)
        {
            // Null on any failure, which callers must handle since no exception reaches them.
            string result = null;

            try
            {
                result = File.ReadAllText(path);
            }
            catch (Exception e)
            {
                RCLogger.LogError(e);
            }

            return result;
        }

        public static void Delete(string path)
        {
            try
            {
                File.Delete(path);
            }
            catch (Exception e)
            {
                RCLogger.LogError(e);
            }
        }

        public static void WriteAllText(string path, string text)
        {
            try
            {
                File.WriteAllText(path, text);
            }
            catch (Exception e)
            {
                RCLogger.LogError(e);
            }
        }

        /// <summary>
        /// A failed write is only logged, so callers that need certainty must check the file
        /// afterwards.
        /// </summary>
        public static void WriteAllBytes(string path, byte[] bytes)
        {
            try
            {
                File.WriteAllBytes(path, bytes);
            }
            catch (Exception e)
            {
                RCLogger.LogError(e);
            }
        }
    }
}

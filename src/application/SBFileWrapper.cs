/*
 * Wraps System.IO.File calls so that any exception is logged with the operation name and path
 * instead of propagating. Callers learn of a failure only through the return value, or not at all.
 */
using System.IO;

namespace fenlevio.application
{
    public static class SBFileWrapper
    {
        public static bool Exists(string path)
        {
            // Stays false when File.Exists throws, so an error reads the same as a missing file.
            var exists = false;

            try
            {
                exists = File.Exists(path);
            }
            catch (System.Exception e)
            {
                SBDebug.LogError(e, "SBFileWrapper.Exists " + path);
            }

            return exists;
        }

        public static string ReadAllText(string path)
        {
            // Null is returned when the read fails, which callers must handle separately from an
            // empty file.
            string text = null;

            try
            {
                text = File.ReadAllText(path);
            }
            catch (System.Exception e)
            {
                SBDebug.LogError(e, "SBFileWrapper.ReadAllText " + path);
            }

            return text;
        }

        public static void Delete(string path)
        {
            try
            {
                File.Delete(path);
            }
            catch (System.Exception e)
            {
                SBDebug.LogError(e, "SBFileWrapper.Delete " + path);
            }
        }

        /// <summary>
        /// Write failures are only logged, and the caller gets no signal that the file was not
        /// written.
        /// </summary>
        public static void WriteAllText(string path, string text)
        {
            try
            {
                File.WriteAllText(path, text);
            }
            catch (System.Exception e)
            {
                SBDebug.LogError(e, "SBFileWrapper.WriteAllText " + path);
            }
        }

        public static void WriteAllBytes(string path, byte[] bytes)
        {
            try
            {
                File.WriteAllBytes(path, bytes);
            }
            catch (System.Exception e)
            {
                SBDebug.LogError(e, "SBFileWrapper.WriteAllBytes " + path);
            }
        }
    }
}

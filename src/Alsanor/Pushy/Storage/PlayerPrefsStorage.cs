/*
 * Stores named strings in PlayerPrefs, with each entry's format version kept as an int under the
 * name plus a suffix; every write and delete flushes at once with PlayerPrefs.Save.
 */
using Alsanor.Core.Data;
using Alsanor.Core.Storage;
using UnityEngine;

namespace Alsanor.Pushy.Storage
{
    /// <summary>
    /// Keeps named values in PlayerPrefs: the data under the name, its format version beside it.
    /// </summary>
    public class PlayerPrefsStorage : ISbsStorage
    {
        private const string FormatVersionSuffix = ".format_version";

        /// <summary>
        /// Presence is judged by the data key alone, so an entry whose version key is missing loads
        /// with format version 0.
        /// </summary>
        public SbsRichData Load(string name)
        {
            if (!Exists(name))
            {
                return null;
            }
            return new SbsRichData(PlayerPrefs.GetString(name), PlayerPrefs.GetInt(name + FormatVersionSuffix, 0));
        }

        public void Save(string name, string contents, int format_version)
        {
            PlayerPrefs.SetString(name, contents);
            PlayerPrefs.SetInt(name + FormatVersionSuffix, format_version);
            PlayerPrefs.Save();
        }

        public void Save(string name, SbsRichData data)
        {
            Save(name, data.Data, data.FormatVersion);
        }

        /// <summary>
        /// Both keys are removed, so a later Save under the same name starts with no stale version.
        /// </summary>
        public void Delete(string name)
        {
            PlayerPrefs.DeleteKey(name);
            PlayerPrefs.DeleteKey(name + FormatVersionSuffix);
            PlayerPrefs.Save();
        }

        public bool Exists(string name)
        {
            return PlayerPrefs.HasKey(name);
        }
    }
}

/*
 * Keeps the shared command list on the device in two places: SbsLocalStorage under the key
 * "Command", and a serialized copy in PlayerPrefs under the prefixed key. Init must run before
 * saving or loading, because only Init creates the storage object, and its guard makes repeat
 * calls do nothing. Loading tries primary storage first and falls back to the PlayerPrefs copy
 * when that yields no data or throws. When both are empty it creates a new bucket. Saving writes
 * both copies.
 */
using System.Diagnostics;
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.application
{
    public class LocalCommandBucketService : IInjectable
    {
        [Inject]
        protected CommandBucketModel _commandBucketModel;

        [Inject]
        protected CommandFactory _commandFactory;

        private ILocalStorage _localStore;

        private bool _isSetup;

        private const string PLAYER_PREFS_PREFIX = "PPBACKUP_";

        public void Init()
        {
            if(_isSetup) return;

            _localStore = new SbsLocalStorage(false);

            _isSetup = true;
        }

        public void SaveCommands()
        {
            if (_commandBucketModel.commands != null)
            {
                var commandsFormatData = _commandBucketModel.commands.ToFormatVersionedData();
                try
                {
                    // A failure here is only logged; the PlayerPrefs copy below is still written.
                    _localStore.Save("Command", commandsFormatData);
                }
                catch (System.Exception e)
                {
                    SBDebug.LogError(e, "Error writing commands to SBSBasePathStorage");
                }

                PlayerPrefs.SetString(PLAYER_PREFS_PREFIX + "Command", FormatVersionedData.Serialize(commandsFormatData));
                PlayerPrefs.Save();
            }
            else
            {
                SBDebug.LogWarning("Trying to write null commands");
            }
        }

        public void LoadCommands()
        {
            IFormatVersionedData data = null;

            try
            {
                data = _localStore.Load("Command");
            }
            catch (System.Exception e)
            {
                SBDebug.LogError(e, "Error loading commands from SBSBasePathStorage");
            }

            // This also covers a caught load exception, since data is still null in that case.
            if (data == null || data.Data == null)
            {
                var playerPrefsBackup = PlayerPrefs.GetString(PLAYER_PREFS_PREFIX + "Command", null);
                if (!string.IsNullOrEmpty(playerPrefsBackup))
                {
                    data = FormatVersionedData.Deserialize(playerPrefsBackup);
                    SBDebug.LogWarning("Using PlayerPrefs backup for commands");
                }
            }

            if (data == null || data.Data == null)
            {
                // Neither store had usable data, so the model gets a new command list instead of
                // staying null.
                _commandFactory.Get<CreateNewCommandBucketCommand>().Execute();
            }
            else
            {
                _commandBucketModel.commands = SbsCommands.FromFormatVersionedData(data);
            }
        }

        /// <summary>
        /// Compiled only when SPIRIT_BUBBLES_CI is defined; otherwise calls to it are dropped, and
        /// both stored copies are left in place.
        /// </summary>
        [Conditional("SPIRIT_BUBBLES_CI")]
        public void CI_Reset()
        {
            _localStore.Delete("Command");
            PlayerPrefs.DeleteKey(PLAYER_PREFS_PREFIX + "Command");
        }
    }
}

using fenlevio.foundation;
using UnityEngine;

namespace fenlevio.application {
    public class LocalUserDataService:ILocalUserDataService, IInjectable {
        [Inject] protected UserDataModel _userDataModel;
        [Inject]  protected CommandFactory _commandFactory;

        private ILocalStorage _localStore;
        private bool _isSetup;

        private const string PLAYER_PREFS_PREFIX = "PPBACKUP_";

        public LocalUserDataService() {}

        public void Init() {
            if (!_isSetup)
            {
                _localStore = new SbsLocalStorage(false);
                _isSetup = true;
            }
        }

        public void SaveInventory() {
            if(_userDataModel.GetInventory() != null) {
                
                IFormatVersionedData fvData = _userDataModel.GetInventory().ToFormatVersionedData();
                
                try {
                    _localStore.Save("user_inventory", fvData);
                } catch (System.Exception e) {
                    SBDebug.LogError(e, "Error writing inventory to SBSBasePathStorage");
                }
                
                PlayerPrefs.SetString(PLAYER_PREFS_PREFIX + "user_inventory", FormatVersionedData.Serialize(fvData));
                PlayerPrefs.Save();
                
                _userDataModel.MarkInventorySaved();
            } else {
                SBDebug.LogWarning("Trying to write null inventory");
            }
        }
        
        public void SaveProgress() {
            if(_userDataModel.GetProgress() != null) {
                
                IFormatVersionedData fvData = _userDataModel.GetProgress().ToFormatVersionedData();
                
                try {
                    _localStore.Save("user_progress", fvData);
                } catch (System.Exception e) {
                    SBDebug.LogError(e, "Error writing progress to SBSBasePathStorage");
                }
                
                PlayerPrefs.SetString(PLAYER_PREFS_PREFIX + "user_progress", FormatVersionedData.Serialize(fvData));
                PlayerPrefs.Save();
                
                _userDataModel.MarkProgressSaved();
            } else {
                SBDebug.LogWarning("Trying to write null progress");
            }
        }

        public void LoadInventory() {
            IFormatVersionedData fvData = null;
            try {
                fvData = _localStore.Load("user_inventory");
            } catch (System.Exception e) {
                SBDebug.LogError(e, "Error loading inventory from SBSBasePathStorage");
            }
            
            if(fvData == null || fvData.Data == null) {
                string serialized = PlayerPrefs.GetString(PLAYER_PREFS_PREFIX + "user_inventory", null);
                if (!string.IsNullOrEmpty(serialized)) {
                    fvData = FormatVersionedData.Deserialize(serialized);
                    SBDebug.LogWarning("Using PlayerPrefs backup for inventory");
                }
            }
            
            if(fvData == null || fvData.Data == null) {
                _commandFactory.Get<CreateNewUserInventoryCommand>().Execute();
            } else {
                _userDataModel.SetInventory(UserInventory.FromFormatVersionedData(fvData));
            }
        }

        public void LoadProgress() {
            IFormatVersionedData fvData = null;
            try {
                fvData = _localStore.Load("user_progress");
            } catch (System.Exception e) {
                SBDebug.LogError(e, "Error loading progress from SBSBasePathStorage");
            }
            
            if(fvData == null || fvData.Data == null) {
                string serialized = PlayerPrefs.GetString(PLAYER_PREFS_PREFIX + "user_progress", null);
                if (!string.IsNullOrEmpty(serialized)) {
                    fvData = FormatVersionedData.Deserialize(serialized);
                    SBDebug.LogWarning("Using PlayerPrefs backup for progress");
                }
            }
            
            if(fvData == null || fvData.Data == null) {
                _commandFactory.Get<CreateNewUserProgressCommand>().Execute();
            } else {
                _userDataModel.SetProgress(UserProgress.FromFormatVersionedData(fvData));
            }
        }

        public void CI_Reset() {
#if SPIRIT_BUBBLES_CI
            CI_ResetInternal();
#endif
        }
        
        [System.Diagnostics.Conditional("SPIRIT_BUBBLES_CI")]
        public void CI_ResetInternal() {
            _localStore.Delete("user_inventory");
            _localStore.Delete("user_progress");
            PlayerPrefs.DeleteKey(PLAYER_PREFS_PREFIX + "user_inventory");
            PlayerPrefs.DeleteKey(PLAYER_PREFS_PREFIX + "user_progress");
        }
    }
}

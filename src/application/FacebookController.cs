/*
 * Keeps the Facebook model in step with the login state. After construction and on each successful
 * login, it starts one coroutine that restores cached data, loads the player, friends and their
 * progress, saves the result to a local file, and then loads profile pictures for the player and
 * each friend. Logout stops that coroutine and clears the model. The nested FacebookDataCache
 * writes the model as JSON into a format-versioned file and restores it, dropping friend progress
 * entries that fail to deserialize.
 */
using System.Collections;
using UnityEngine;
using fenlevio.city;
using fenlevio.foundation;

namespace fenlevio.application {
    public class FacebookController : BaseController {
        [Inject]
        protected ICoroutineRunner _coroutineRunner;
        [Inject]
        protected CommandFactory _commandFactory;
        [Inject]
        protected FacebookModel _facebookModel;
        [Inject]
        protected IFacebookService _facebookService;
        [Inject]
        protected ILifeRequestsService _lifeRequestsService;
        [Inject]
        protected FeatureFlags _featureFlags;

        /// <summary>
        /// Loads immediately in case the service is already logged in at construction; the
        /// listeners handle later changes.
        /// </summary>
        protected override void OnPostConstruct() {
            LoadFacebookData();
            _facebookService.LoginCompleteSignal.AddListener(HandleLoginCompleteSignal);
            _facebookService.LogoutCompleteSignal.AddListener(HandleLogoutCompleteSignal);
        }

        protected override void OnDeconstruct() {
            _facebookService.LoginCompleteSignal.RemoveListener(HandleLoginCompleteSignal);
            _facebookService.LogoutCompleteSignal.RemoveListener(HandleLogoutCompleteSignal);
        }

        private void HandleLoginCompleteSignal() {
            // The completion signal also fires for failed logins, so the state is checked before
            // anything is loaded.
            if(_facebookService.LoginState == LoginState.LoggedIn) {
                _commandFactory.Get<TrackFacebookCommand>().Execute("login", default);
                LoadFacebookData();
                _lifeRequestsService.RefreshInbox();
            } else {
                _commandFactory.Get<TrackFacebookCommand>().Execute("login_failed", default);
            }
        }
        
        private void HandleLogoutCompleteSignal() {
            _commandFactory.Get<TrackFacebookCommand>().Execute("logout", default);
            ClearFacebookData();
        }

        /// <summary>
        /// The running load coroutine, or null when none is running. Both StopLoadUserDataRoutine
        /// and the routine's own last step reset it.
        /// </summary>
        private Coroutine _loadUserDataCoroutine;
        /// <summary>
        /// The user the running coroutine loads for, so that a repeated request for the same user
        /// does not restart the load.
        /// </summary>
        private string _facebookUserIdUserDataIsBeingLoadedFor;

        private void LoadFacebookData() {
            if(_facebookService.LoginState == LoginState.LoggedIn) {
                string userId = _facebookService.UserId;
                // For the same user ID the call is a no-op; for a different user the old routine
                // is stopped first, so at most one load runs at a time.
                if(_loadUserDataCoroutine != null) {
                    if(_facebookUserIdUserDataIsBeingLoadedFor == userId) {
                        return;
                    }
                    StopLoadUserDataRoutine();
                    SBDebug.LogWarning("LoadUserDataRoutine triggered when it was already running for another user");
                }
                _facebookUserIdUserDataIsBeingLoadedFor = userId;
                _loadUserDataCoroutine = _coroutineRunner.StartRoutine(LoadUserDataRoutine());
            }
        }

        private void StopLoadUserDataRoutine() {
            if(_loadUserDataCoroutine != null) {
                _coroutineRunner.StopRoutine(_loadUserDataCoroutine);
            }
            _loadUserDataCoroutine = null;
            _facebookUserIdUserDataIsBeingLoadedFor = null;
        }

        private IEnumerator LoadUserDataRoutine() {
            // Cached data is applied before the network loads, so the model holds the last saved
            // player, friends and friend progress while requests are pending.
            FacebookDataCache cache = new FacebookDataCache();
            cache.Load(_facebookModel);

            // Each yield waits for that command's coroutine to finish, so friends are loaded
            // before their progress is requested.
            yield return _commandFactory.Get<FacebookLoadUserDataCommand>().ExecuteAsync();
            yield return _commandFactory.Get<FacebookLoadUserProgressCommand>().ExecuteAsync();

            // Saving happens before the picture downloads, so the file holds the fresh data even
            // if the routine is stopped during picture loading.
            cache.Save(_facebookModel);

            yield return _commandFactory.Get<FacebookLoadProfilePictureCommand>().ExecuteAsync(_facebookService.UserId);
            
            // The loop runs over a copy so it is unaffected if the model's friend list changes
            // while a picture load is awaited.
            var friendListCopy = new System.Collections.Generic.List<FacebookUserData>(_facebookModel.friendDataList);
            foreach(var friend in friendListCopy) {
                yield return _commandFactory.Get<FacebookLoadProfilePictureCommand>().ExecuteAsync(friend.UserId);
            }
            // Clearing these at the end lets a later LoadFacebookData start a new run, even for
            // the same user.
            _loadUserDataCoroutine = null;
            _facebookUserIdUserDataIsBeingLoadedFor = null;
        }

        private void ClearFacebookData() {
            StopLoadUserDataRoutine();
            _facebookModel.CleanUp();
        }
        
        /// <summary>
        /// Image-cache key for a user's picture; for example, user "123" gives "fb123".
        /// FacebookLoadProfilePictureCommand stores pictures under this key.
        /// </summary>
        public static string GetFBImageId(string userId) { return "fb" + userId; }
    }

    public class FacebookDataCache {
        private readonly ILocalStorage _fileStorage;
        private const string FACEBOOK_DATA_FILE_NAME = "facebook_data";
        /// <summary>
        /// Load applies stored data only when its version equals this value, so a file with any
        /// other version is ignored.
        /// </summary>
        private const int FORMAT_VERSION = 1;

        public FacebookDataCache() {
            _fileStorage = new SbsLocalStorage(true);
        }

        public void Save(FacebookModel facebookModel) {
            CachedData cachedData = CachedData.FromFacebookModel(facebookModel);
            string cachedDataJson = Alsanor.LitJSON.JsonMapper.ToJson(cachedData);

            // Storage errors are logged and swallowed, so a failed save does not end the load
            // routine.
            try {
                _fileStorage.Save(FACEBOOK_DATA_FILE_NAME, new FormatVersionedData(cachedDataJson, FORMAT_VERSION));
            }
            catch(System.Exception exception) {
                SBDebug.LogError(exception, "Error in FacebookDataCache when saving Facebook Model");
            }
        }

        public void Load(FacebookModel facebookModel) {
            try {
                // A missing file, a version mismatch or JSON that maps to null leaves the model
                // untouched. Any exception is logged rather than thrown.
                if(_fileStorage.Exists(FACEBOOK_DATA_FILE_NAME)) {
                    IFormatVersionedData formatVersionedData = _fileStorage.Load(FACEBOOK_DATA_FILE_NAME);
                    if(formatVersionedData.FormatVersion == FORMAT_VERSION) {
                        string cachedDataJson = formatVersionedData.Data;
                        CachedData cachedData = Alsanor.LitJSON.JsonMapper.ToObject<CachedData>(cachedDataJson);
                        if(cachedData != null) {
                            cachedData.ApplyToFacebookModel(facebookModel);
                        }
                    }
                }
            } catch(System.Exception exception) {
                SBDebug.LogError(exception, "Error in FacebookDataCache when loading Facebook Model");
            }
        }

        /// <summary>
        /// JSON-mappable snapshot of the model. Friend progress is kept as strings produced by the
        /// progress object's own format-versioned serialization.
        /// </summary>
        private class CachedData {
            public FacebookUserData playerData = new FacebookUserData();
            public System.Collections.Generic.List<FacebookUserData> friendDataList = new System.Collections.Generic.List<FacebookUserData>();
            public System.Collections.Generic.List<CachedProgressData> cachedProgressDataList = new System.Collections.Generic.List<CachedProgressData>();

            public void ApplyToFacebookModel(FacebookModel model) {
                model.playerData = playerData;
                model.friendDataList = friendDataList;

                var progressDataList = new System.Collections.Generic.List<FacebookUserProgressData>();
                // Each entry is restored on its own, so one corrupt entry is logged and dropped
                // while the rest still load.
                foreach(CachedProgressData cachedProgressData in cachedProgressDataList) {
                    try {
                        var userData = cachedProgressData.userData;
                        var progress = UserProgress.FromFormatVersionedData(
                            FormatVersionedData.Deserialize(cachedProgressData.serializedProgress));
                        progressDataList.Add(new FacebookUserProgressData(userData, progress));
                    } catch(System.Exception exception) {
                        SBDebug.LogWarning("Exception when restoring friends progress data from facebook cache", exception.Message);
                    }
                }
                model.Overwrite(playerData, friendDataList, progressDataList);
            }
            
            public static CachedData FromFacebookModel(FacebookModel model) {
                var cachedData = new CachedData();
                cachedData.playerData = model.playerData;
                cachedData.friendDataList = model.friendDataList;
                cachedData.cachedProgressDataList = new System.Collections.Generic.List<CachedProgressData>();
                // Each friend's progress becomes a serialized string, the form that
                // ApplyToFacebookModel deserializes.
                foreach(var data in model.friendProgressDataList) {
                    cachedData.cachedProgressDataList.Add(new CachedProgressData() {
                            userData = data.FacebookUserData,
                            serializedProgress = FormatVersionedData.Serialize(data.Progress.ToFormatVersionedData())
                        }
                    );
                }
                return cachedData;
            }

            public class CachedProgressData {
                public FacebookUserData      userData;
                public string                serializedProgress;
            }
        }
    }
}

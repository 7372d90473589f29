/*
 * Connects user progress to a generic remote data service by supplying its hooks: the bucket name,
 * how to read and replace progress in the user data model, how to parse versioned data, and how to
 * merge local and server copies. Both merge paths combine the two copies with UserProgress.Merge
 * and, once server time is known, prune old entries against server time. They differ when the
 * server copy has a newer format than this build supports: pending server data is dropped in
 * favour of local data, while a write conflict returns the server copy untouched.
 */
using System;
using fenlevio.gameplay;
using fenlevio.foundation;

namespace fenlevio.application {
    public class RemoteUserDataService : RemoteDataService<UserProgress>, IInjectable {
        [Inject] protected UserDataModel _userDataModel;
        [Inject] protected IDateTimeService _dateTimeService;
        
        public RemoteUserDataService() {}

        protected override string SbsBucketName { get { return "user_progress"; } }
        
        protected override bool HasLocalData() {
            return _userDataModel.GetProgress() != null;
        }
        
        protected override void SetLocalData(UserProgress localData) {
            _userDataModel.SetProgress(localData);
        }

        /// <summary>
        /// Prunes the model's progress in place before serializing, but only against server time;
        /// with no server time yet, progress is sent as is. Expects progress to be present, which
        /// HasLocalData reports.
        /// </summary>
        protected override IFormatVersionedData GetLocalData() {
            if (_dateTimeService.IsServerTimeInitialized())
            {
                _userDataModel.PruneProgress(_dateTimeService.Now(DateTimeType.Server));
            }
            return _userDataModel.GetProgress().ToFormatVersionedData();
        }

        protected override bool IsDataNewerThanSupported(IFormatVersionedData sbsData) {
            return UserProgress.IsFormatVersionedDataNewerThanSupported(sbsData);
        }

        protected override UserProgress DataFromFormatVersionedData(IFormatVersionedData sbsData) {
            return UserProgress.FromFormatVersionedData(sbsData);
        }

        /// <summary>
        /// If the server copy carries a format this build cannot read, it cannot be parsed, so the
        /// local copy is returned without a merge.
        /// </summary>
        protected override IFormatVersionedData MergeLocalDataWithPendingServerData(IFormatVersionedData myData, IFormatVersionedData serverData) {
            if (IsDataNewerThanSupported(serverData)) {
                return myData;
            }

            UserProgress myProgress = UserProgress.FromFormatVersionedData(myData);
            UserProgress serverProgress = UserProgress.FromFormatVersionedData(serverData);

            UserProgress mergedProgress = UserProgress.Merge(myProgress, serverProgress);
            
            if (_dateTimeService.IsServerTimeInitialized())
            {
                DateTime now = _dateTimeService.Now(DateTimeType.Server);
                UserProgress.PruneOldProgressEntries(now, mergedProgress);
            }

            return mergedProgress.ToFormatVersionedData();
        }
        
        /// <summary>
        /// Unlike the pending-data merge, a server copy in an unsupported newer format wins here
        /// and is returned untouched, so it is not overwritten.
        /// </summary>
        protected override IFormatVersionedData WriteDataMergeHandler(IFormatVersionedData myData, IFormatVersionedData serverData) {
            if (IsDataNewerThanSupported(serverData)) {
                return serverData;
            }
            
            UserProgress myProgress = UserProgress.FromFormatVersionedData(myData);
            UserProgress serverProgress = UserProgress.FromFormatVersionedData(serverData);

            UserProgress mergedProgress = UserProgress.Merge(myProgress, serverProgress);

            if (_dateTimeService.IsServerTimeInitialized())
            {
                DateTime now = _dateTimeService.Now(DateTimeType.Server);
                UserProgress.PruneOldProgressEntries(now, mergedProgress);
            }

            // Raises the inherited unmerged-data flag only on the merge path; the early return for
            // an unsupported server format leaves it as it was.
            _doesServerHaveUnmergedData = true;

            return mergedProgress.ToFormatVersionedData();
        }
    }
}

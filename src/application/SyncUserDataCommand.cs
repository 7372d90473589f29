/*
 * Coroutine that syncs local user data and the command bucket with the server. It marks both
 * unfetched when the social identity changed, starts any needed fetches, shows a loading wait and
 * swaps in fetched data. It then writes back to the server and consumes the bucket.
 */
using System.Collections;
using fenlevio.foundation;

namespace fenlevio.application
{
    public class SyncUserDataCommand : AsyncCommand
    {
        [Inject]
        protected RemoteUserDataService _userDataService;

        [Inject]
        protected RemoteCommandBucketService _commandBucketService;

        [Inject]
        protected ISocialIdentityService _socialIdentityService;

        /// <summary>
        /// Seconds the loading wait may last; the identity-change case gets the longer limit.
        /// </summary>
        private const float WAIT_IF_UNMERGED_BUCKET_TIMEOUT = 3.0f;
        private const float WAIT_IF_IDENTITY_CHANGED_TIMEOUT = 15.0f;

        public SyncUserDataCommand()
        {
        }

        protected override IEnumerator Run ()
        {
            bool startDueToIdentitityChange = _socialIdentityService.ShouldTrySyncUserData;
            if (startDueToIdentitityChange)
            {
                _userDataService.MarkDataAsUnfetched();
                _commandBucketService.MarkDataAsUnfetched();
            }

            bool startDueToUnmergedProgress = _userDataService.FetchIfServerHasUnmergedData();
            bool startDueToUnmergedCommands = _commandBucketService.FetchIfServerHasUnmergedData();

            // Stays zero when neither an identity change nor unmerged server data started a fetch.
            float waitTimeout = 0;
            string waitDisplayText = L.Format(LocaKeys.LOADING_syncing_progress);

            if (startDueToIdentitityChange)
            {
                waitTimeout = WAIT_IF_IDENTITY_CHANGED_TIMEOUT;
            }
            else if (startDueToUnmergedProgress || startDueToUnmergedCommands)
            {
                waitTimeout = WAIT_IF_UNMERGED_BUCKET_TIMEOUT;
            }

            yield return _commandFactory.Get<WaitWhileLoadingCommand>().ExecuteAsync(waitTimeout, waitDisplayText, () =>
            {
                // Progress reads 0 while the user data service is fetching and 1 otherwise.
                return _userDataService.IsFetching() ? 0.0f : 1.0f;
            });

            bool didSwitchProgress = _userDataService.SwitchToPendingData();
            if (didSwitchProgress)
            {
                // Either successful switch clears the identity sync request and persists the new
                // data locally.
                _socialIdentityService.ShouldTrySyncUserData = false;
                _commandFactory.Get<ForceSaveUserDataCommand>().Execute();
            }

            bool didSwitchCommandBucket = _commandBucketService.SwitchToPendingData();
            if (didSwitchCommandBucket)
            {
                _socialIdentityService.ShouldTrySyncUserData = false;
                _commandFactory.Get<SaveCommandBucketCommand>().Execute();
            }

            _userDataService.WriteDataToServer();
            _commandBucketService.WriteDataToServer();

            // Waits one frame after the writes before the bucket is consumed.
            yield return null;
            _commandFactory.Get<ConsumeCommandBucketCommand>().Execute();
        }
    }
}

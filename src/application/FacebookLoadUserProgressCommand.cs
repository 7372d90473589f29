/*
 * Loads the saved progress of the player's Facebook friends into the injected FacebookModel. Run
 * gathers the friends' user ids and, only when there is at least one friend and the SBS service
 * reports authentication, reads the "user_progress" bucket for those ids. Results go to
 * HandleSuccess and failures go to HandleError. HandleSuccess rebuilds friendProgressDataList,
 * pairing each entry with its friend by id.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Alsanor.Services.KeyValueStore;
using Alsanor.Services;
using static Alsanor.Services.SBS;
using Alsanor.Core.Data;
using Alsanor.Coroutines;

using fenlevio.foundation;

namespace fenlevio.application
{
    public class FacebookLoadUserProgressCommand : AsyncCommand
    {
        [Inject]
        protected FacebookModel _facebookModel;

        protected override IEnumerator Run()
        {
            // With no friends or no authentication, the command ends without reading and
            // friendProgressDataList is left as it was.
            if (_facebookModel.friendDataList.Count > 0)
            {
                List<string> friendIds = _facebookModel.friendDataList.ConvertAll<string>(f => f.UserId);

                if (SbsService.IsAuthenticated())
                {
                    yield return KeyValueStore.ReadFromBucketWithFacebookIds("user_progress", friendIds)
                             .ContinueWith(result => HandleSuccess(result))
                             .Catch(HandleError);
                }
            }
        }

        void HandleSuccess(List<SbsKeyValueStoreFbData> result)
        {
            // Clearing first means each successful load replaces earlier entries instead of
            // appending to them.
            _facebookModel.friendProgressDataList.Clear();

            foreach (SbsKeyValueStoreFbData userData in result)
            {
                // Each entry is parsed in its own try, so a single unreadable record is logged and
                // skipped while the others are kept.
                try
                {
                    SbsKeyValueStoreData keyValueData = userData.data;
                    UserProgress progress = UserProgress.FromFormatVersionedData(new FormatVersionedData(keyValueData));

                    // fb_id is matched against UserId. An entry with no matching friend is warned
                    // about and dropped.
                    FacebookUserData friendData = _facebookModel.friendDataList.Find(f => f.UserId == userData.fb_id);
                    if (friendData != null)
                    {
                        _facebookModel.friendProgressDataList.Add(new FacebookUserProgressData(friendData, progress));
                    }
                    else
                    {
                        SBDebug.LogWarning("Unable to find friend data for progress of user", userData.fb_id);
                    }
                }
                catch (Exception e)
                {
                    // The raw payload is logged only when data is non-null.
                    if (userData.data != null)
                    {
                        SBDebug.AddBreadcrumb("FACEBOOK: Exception when parsing friends progress data = " + userData.data.Data);
                    }

                    SBDebug.AddBreadcrumb("FACEBOOK: Failed to parse friends progress data: " + e);
                }
            }
        }

        static void HandleError(Exception error)
        {
            // A failed read is only recorded as a breadcrumb.
            SBDebug.AddBreadcrumb("FACEBOOK: Unable to load Score for Facebook friends: " + error.Message);
        }
    }
}

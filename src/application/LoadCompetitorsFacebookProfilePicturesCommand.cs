/*
 * Loads Facebook profile pictures for the members of a league. It first collects every member
 * whose Facebook id is not empty and whose picture is not already in the image cache. It then
 * loads those pictures one after another, waiting for each load to finish before starting the
 * next.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.application
{
    public class LoadCompetitorsFacebookProfilePicturesCommand : BaseAsyncCommand
    {
        [Inject] protected ILeagueService _leagueService;
        [Inject] protected IImageCacheService _imageCacheService;

        public LoadCompetitorsFacebookProfilePicturesCommand()
        {
        }

        public Coroutine ExecuteAsync(string leagueId)
        {
            return StartCoroutine(Run(leagueId));
        }

        private IEnumerator Run(string leagueId)
        {
            List<string> userIdsToLoad = new List<string>();
            int leagueMemberCount = _leagueService.LeagueDatabase.GetLeagueMemberCount(leagueId);
            for (int i = 0; i < leagueMemberCount; i++)
            {
                Alsanor.Leagues.LeagueEntry leagueMember = _leagueService.LeagueDatabase.GetLeagueMember(leagueId, i);
                string userId = leagueMember.user_data.FBID;

                bool hasCompetitorUserId = !string.IsNullOrEmpty(userId);
                // The cache lookup also runs for empty ids; only the combined condition below
                // decides whether an id is added.
                bool hasFacebookAvatarAlreadyLoaded = _imageCacheService.HasSprite(FacebookController.GetFBImageId(userId));
                if (hasCompetitorUserId && !hasFacebookAvatarAlreadyLoaded)
                {
                    userIdsToLoad.Add(userId);
                }
            }

            // Duplicate ids are not removed, because the cache is checked for every member before
            // any load starts.
            foreach (var userId in userIdsToLoad)
            {
                yield return _commandFactory.Get<FacebookLoadProfilePictureCommand>().ExecuteAsync(userId);
            }
        }
    }
}

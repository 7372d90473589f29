/*
 * Filters, trims and shows the recommended missions in the missions dialog. Run drops the login
 * mission for logged-in players, cuts the list to the configured maximum, and opens the modal
 * dialog only when the map UI is not in use. The dialog root is then configured with the trimmed
 * list and both flags.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
    public class ShowMissionsDialogCommand : BaseAsyncCommand
    {
        [Inject] protected ISocialIdentityService _socialIdentityService;
        [Inject] protected ConfigService _configService;
        [Inject] protected MapUIModel _mapUIModel;

        public ShowMissionsDialogCommand()
        {
        }

        public Coroutine ExecuteAsync(List<Mission> recommendedMissions, bool isAutoOpen, bool isTutorial)
        {
            return StartCoroutine(Run(recommendedMissions, isAutoOpen, isTutorial));
        }

        IEnumerator Run(List<Mission> recommendedMissions, bool isAutoOpen, bool isTutorial)
        {
            bool isLoggedIn = _socialIdentityService.LoginState == LoginState.LoggedIn;
            // Login missions are kept only while the player is not logged in, and all other
            // missions keep their original order.
            List<Mission> displayMissions = recommendedMissions.FindAll(m => m.type != Mission.Type.SocialIdentityLogin || isLoggedIn == false);

            // Clamp the display count
            var recommendedConfig = _configService.GetConfig<MissionsConfig>().recommendedMissions;
            // With maxCount 3, five missions are cut to the first three, while a list of two keeps
            // both.
            int clampedTotalCount = Mathf.Min(recommendedConfig.maxCount, displayMissions.Count);
            displayMissions = displayMissions.GetRange(0, clampedTotalCount);

            // With the map UI on, nothing is shown and the coroutine ends at once.
            if (!_mapUIModel.IsUsingMapUI)
            {
                yield return _commandFactory.Get<ShowModalDialogCommand<MissionsDialogRoot>>().ExecuteAsync((MissionsDialogRoot root) => {
                    root.Configure(displayMissions, isAutoOpen, isTutorial);
                }, null);
            }
        }
    }
}

/*
 * Unlocks platform achievements through Unity's Social API by reporting 100 percent progress, but
 * only when the identity service says the player is logged in; otherwise the unlock is dropped.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace fenlevio
{
    public class AchievementsService : MonoBehaviour, IAchievementsService, IInjectable
    {
        private const float DELAY_BETWEEN_UNLOCKS = 5f;

        public SocialIdentityService socialIdentityService;

        public void Unlock(string id)
        {
            // On iOS the id is prefixed with the bundle identifier and a dot, so "win" becomes
            // "<bundle id>.win".
            if (Application.platform == RuntimePlatform.IPhonePlayer)
                id = string.Format("{0}.{1}", SbsEnvironment.CurrentBundleIdentifier, id);

            System.Action<bool> callback = (success) =>
            {
            };

            if (IsLoggedIn())
                Social.ReportProgress(id, 100d, callback);
        }

        public void ShowAchievementUI()
        {
            Social.ShowAchievementsUI();
        }
        
        private bool IsLoggedIn()
        {
            return socialIdentityService.LoginState == LoginState.LoggedIn;
        }
    }
}

/*
 * Returns a SocialIdentityLogin mission only on Android while the player is not logged in. On
 * other platforms, or once logged in, it returns null.
 */
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
    public class CreateSocialIdentityLoginMissionCommand : BaseCommand
    {
        [Inject]
        protected ISocialIdentityService _socialIdentityService;

        public Mission Execute(RepeatableMissionConfig config)
        {
            Mission mission = null;

            if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android &&
                _socialIdentityService.LoginState != LoginState.LoggedIn)
            {
                mission = new Mission {type = Mission.Type.SocialIdentityLogin,
                    bucket = config.bucket,
                    priority = config.priority};
            }

            return mission;
        }
    }
}

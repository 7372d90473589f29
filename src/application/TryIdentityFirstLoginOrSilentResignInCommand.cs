/*
 * Starts a first social login or silent re-sign-in only when the last unlocked main-branch level
 * lies in a city above 1 or exceeds the configured level.
 */
using fenlevio.city;
using fenlevio.foundation;

namespace fenlevio.application
{
    public class TryIdentityFirstLoginOrSilentResignInCommand : BaseCommand
    {
        [Inject] protected ISocialIdentityService _socialIdentityService;
        [Inject] protected CityModel _cityModel;
        [Inject] protected ConfigService _configService;

        public void Execute()
        {
            NodePath lastUnlockedNodePath = _cityModel.GetLastUnlockedMainBranchLevelPath();
            // The level test is strict: with a threshold of 5, city 1 level 5 skips, but level 6
            // triggers.
            if (lastUnlockedNodePath.city > 1 || lastUnlockedNodePath.level > _configService.GetConfig<GeneralConfig>().socialLoginOnlyAfterLevel)
            {
                _socialIdentityService.TryFirstLoginOrSilentResignIn();
            }
        }
    }
}

/*
 * Plays a rewarded video ad for the ad wheel. Only when playback reaches its end does it record
 * the reward in the user's inventory, through a transaction built from ad wheel config and a
 * feature flag.
 */
using System.Collections;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
    public class AdWheelShowVideoCommand : AsyncCommand
    {
        [Inject] protected UserDataModel _userDataModel;
        [Inject] protected ConfigService _configService;
        [Inject] protected IDateTimeService _dateTimeService;
        [Inject] protected FeatureFlags _featureFlags;

        protected override IEnumerator Run()
        {
            var watchVideoCommand = _commandFactory.Get<ShowVideoAdCommand>();
            yield return watchVideoCommand.ExecuteAsync("ad_wheel", false);
            // Any result other than End leaves the inventory untouched.
            if (watchVideoCommand.Result == ShowVideoAdCommand.ShowResult.End)
            {
                var config = _configService.GetConfig<AdWheelConfig>();
                var transaction = new AdWheelVideoRewardTransaction(_dateTimeService, config.blockNextSpinDurationInSeconds, config.dailyResetDurationInHours, _featureFlags.doubleAdwheelSpin);
                _userDataModel.ModifyInventory(transaction);
            }
        }
    }
}

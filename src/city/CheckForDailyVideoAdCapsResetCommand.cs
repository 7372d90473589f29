/*
 * Resets the video ad caps once their stored reset time has passed in local time. It also stores
 * the next refresh time at the configured hour, so later calls do nothing until that time arrives.
 */
using System;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
    public class CheckForDailyVideoAdCapsResetCommand : BaseCommand
    {
        [Inject]
        protected UserDataModel _userDataModel;

        [Inject]
        protected ConfigService _configService;

        [Inject]
        protected IDateTimeService _dateTimeService;

        public CheckForDailyVideoAdCapsResetCommand()
        {
        }

        public void Execute ()
        {
            DateTime now = _dateTimeService.Now(DateTimeType.Local);

            IVideoAdsInventoryReadonly videoAdsInventory = _userDataModel.GetInventory().GetVideoAdsInventory();

            DateTime nextReset = videoAdsInventory.GetNextVideoAdCapsResetTime();
            if (nextReset <= now)
            {
                VideoAdsConfig videoAdsConfig = _configService.GetConfig<VideoAdsConfig>();
                // Computed from now rather than from the old reset time, so a long absence yields
                // one reset rather than several.
                DateTime nextResetTime = RefreshTimeHelper.NextRefreshTime(now, videoAdsConfig.refreshTimeHour, 0);
                _userDataModel.ModifyInventory(new ResetVideoAdCapsTransaction(nextResetTime));
            }
        }
    }
}

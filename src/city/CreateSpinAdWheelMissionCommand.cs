/*
 * Returns a SpinAdWheel mission when AdWheelQueries reports that an ad can be watched. Otherwise
 * it returns null.
 */
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
    public class CreateSpinAdWheelMissionCommand : BaseCommand
    {
        [Inject]
        protected UserDataModel _userDataModel;
        [Inject]
        protected IVideoAdsService _videoAdsService;
        [Inject]
        protected ConfigService _configService;
        [Inject]
        protected IReachabilityService _reachabilityService;
        [Inject]
        protected FeatureFlags _featureFlags;
        [Inject]
        protected IDateTimeService _dateTimeService;

        public Mission Execute(RepeatableMissionConfig config)
        {
            // The whole availability rule lives in the shared query. The mission carries no
            // progress, so its needed stays 0 and Progress.IsRelevant is false.
            bool isPossibleToWatchAd = AdWheelQueries.IsPossibleToWatchAnAd(_userDataModel, _configService, _videoAdsService,
                _reachabilityService, _dateTimeService);

            if (isPossibleToWatchAd)
            {
                return new Mission {type = Mission.Type.SpinAdWheel, bucket = config.bucket, priority = config.priority};
            }

            return null;
        }
    }
}

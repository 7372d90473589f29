/*
 * Runs an on-demand city-startup tutorial that introduces the ad wheel. Its trigger check
 * refreshes video ads, then passes only when the video-ads flag is on, offers are available and
 * the device is online. Running it shows the ad wheel button and may grant one free spin. It then
 * opens the ad wheel dialog and waits for it, and without the free-spin flag marks both spin
 * tutorials complete.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using fenlevio.application;

namespace fenlevio.city
{
    public class AdWheelIntroTutorialCommand : BaseOnDemandTutorialCommand<CityStartupOnDemandTutorialData>
    {
        [Inject]
        protected ConfigService _configService { get; set; }
        [Inject]
        protected CitySignals _citySignals { get; set; }
        [Inject]
        protected FeatureFlags _featureFlags { get; set; }
        [Inject]
        protected IVideoAdsService _videoAdsService { get; set; }
        [Inject]
        protected IReachabilityService _reachabilityService { get; set; }
        [Inject]
        protected UserDataModel _userData { get; set; }

        /// <summary>
        /// Completing this tutorial unlocks the ad wheel feature; each read builds a new list.
        /// </summary>
        public override List<string> FeatureUnlocks { get { return new List<string>() { UnlockableFeatures.AD_WHEEL }; } }

        public override bool EvaluateTriggerConditionsAndPreconfigure( CityStartupOnDemandTutorialData data ) {
            if( _featureFlags.videoAds ) {
                // The refresh is issued before the ad state is read below.
                _commandFactory.Get<RefreshVideoAdsCommand>()
                .Execute();
                return _videoAdsService.GetState() == VideoAdsService.State.OffersAvailable
                && _reachabilityService.IsOnline;
            }
            return false;
        }

        protected override IEnumerator Run() {
            _citySignals.toUI.initAdWheelButtonSignal.Dispatch();

            if( _featureFlags.adWheelFreeSpinTutorial ) {
                ClaimRewardItemTrackingData claimRewardItemTrackingData = new ClaimRewardItemTrackingData();
                // Grants one ad wheel spin with the source "tutorial"; the tracking data passed by
                // ref is not read afterwards.
                _commandFactory.Get<ClaimRewardItemCommand>()
                .Execute( new RewardItemConfig( RewardItemType.AdWheelSpin, 1 ),
                      "tutorial", UnlockableFeatures.AD_WHEEL, false, ref claimRewardItemTrackingData );
            }

            // Control returns here only once the dialog command's async execution finishes.
            yield return _commandFactory.Get<OpenWheelDialogRootCommand>()
                .ExecuteAsync( WheelDialogRoot.WheelType.AdWheel );

            // Without a granted free spin, both spin tutorials are marked complete once the dialog
            // command ends.
            if( !_featureFlags.adWheelFreeSpinTutorial ) {
                _userData.ModifyProgress( new CompleteTutorialTransaction( Tutorials.AD_WHEEL_SPIN_1 ) );
                _userData.ModifyProgress( new CompleteTutorialTransaction( Tutorials.AD_WHEEL_SPIN_2 ) );
            }
        }
    }
}

/*
 * Prepares and opens the wheel dialog. It first collects forced spin indexes for the ad and coin
 * wheel tutorials the player has not completed. It then picks which wheel to show first, unless
 * the caller forces one. Finally it opens the modal dialog, configuring the root and both panels
 * in the callback that runs before the dialog shows. ExecuteAsync wraps Run in a coroutine the
 * caller can yield on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
    public class OpenWheelDialogRootCommand : BaseAsyncCommand
    {
        [Inject] protected FeatureFlags _featureFlags;
        [Inject] protected UserDataModel _userDataModel;
        [Inject] protected ConfigService _configService;
        [Inject] protected IVideoAdsService _videoAdsService;
        [Inject] protected IReachabilityService _reachabilityService;
        [Inject] protected IDateTimeService _dateTimeService;
        [Inject] protected IHelpshiftService _helpshiftService;
        [Inject] protected ITimedEventsService _timedEventsService;

        public Coroutine ExecuteAsync(WheelDialogRoot.WheelType forceFirstShowingWheelType = WheelDialogRoot.WheelType.None)
        {
            return StartCoroutine(Run(forceFirstShowingWheelType));
        }

        protected IEnumerator Run(WheelDialogRoot.WheelType forceFirstShowingWheelType)
        {
            var predeterminedAdWheelSpinIndexes = new List<int>();
            var adwheelConfig = _configService.GetConfig<AdWheelConfig>();
            // Indexes are added in order, so an unfinished first tutorial spin comes before the
            // second.
            if (!_userDataModel.GetProgress().IsTutorialCompleted(Tutorials.AD_WHEEL_SPIN_1))
            {
                predeterminedAdWheelSpinIndexes.Add(adwheelConfig.firstSpinIndex);
            }

            // The second tutorial spin is forced only while its feature flag is on.
            if (!_userDataModel.GetProgress().IsTutorialCompleted(Tutorials.AD_WHEEL_SPIN_2) && _featureFlags.adWheelFreeSpinTutorial)
            {
                predeterminedAdWheelSpinIndexes.Add(adwheelConfig.secondSpinIndex);
            }

            var coinWheelConfig = _configService.GetConfig<CoinWheelConfig>();

            var isCoinWheelUnlocked = CoinWheelQueries.IsUnlocked(_userDataModel);

            var predeterminedCoinWheelSpinIndexes = new List<int>();
            // The coin wheel tutorial spin is forced only when the feature is on, the wheel is
            // unlocked and its tutorial is unfinished; otherwise the list stays empty.
            if (_featureFlags.coinWheel)
            {
                if (isCoinWheelUnlocked &&
                    !_userDataModel.GetProgress().IsTutorialCompleted(Tutorials.COIN_WHEEL_SPIN_1))
                {
                    predeterminedCoinWheelSpinIndexes.Add(coinWheelConfig.firstSpinIndex);
                }
            }

            var firstWheelType = forceFirstShowingWheelType;

            // WheelType.None means the caller left the choice to this command, and the ad wheel is
            // the default.
            if (firstWheelType == WheelDialogRoot.WheelType.None)
            {
                firstWheelType = WheelDialogRoot.WheelType.AdWheel;
                if (_featureFlags.coinWheel && isCoinWheelUnlocked)
                {
                    var canWatchAnAd = AdWheelQueries.IsPossibleToWatchAnAd(_userDataModel, _configService, _videoAdsService, _reachabilityService, _dateTimeService);
                    var dollarsSpent = _helpshiftService.GetAmountOfDollarsSpent();
                    var activeDoubleAdWheelEvent = _timedEventsService.GetActiveEvent(TimedEventConstants.ParallelTimedEventsTrack.Small, _dateTimeService.Now(DateTimeType.Server)); 
                    var isDoubleAdWheelActive = activeDoubleAdWheelEvent != null &&
                                                activeDoubleAdWheelEvent.Type == TimedEventConstants.Type
                                                    .DoubleAdWheel;

                    // The coin wheel goes first when the player cannot watch an ad or has spent
                    // money, unless a double ad wheel event is running on the small track. For
                    // example, a paying player with no such event sees the coin wheel first.
                    if (!canWatchAnAd || dollarsSpent > 0f)
                    {
                        if (!isDoubleAdWheelActive)
                        {
                            firstWheelType = WheelDialogRoot.WheelType.CoinWheel;
                        }
                    }
                }
            }

            // The callback runs before the dialog shows, so the panels receive their forced
            // indexes first.
            yield return _commandFactory.Get<ShowModalDialogCommand<WheelDialogRoot>>().ExecuteAsync(
                beforeShowCallback: root =>
                {
                    root.Configure(firstWheelType);
                    root.adWheelPanel.Configure(predeterminedAdWheelSpinIndexes);
                    root.coinWheelPanel.Configure(predeterminedCoinWheelSpinIndexes);
                }
            );
        }
    }
}

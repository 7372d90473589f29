/*
 * Dialog shown when the player is out of lives, offering a coin-paid full refill, a real-money
 * extended-lives product, or a video ad. For the tracking values to be used,
 * ConfigureLocationForTracking has to run before OnPostConstruct, which builds the hard-currency
 * tracking data from them and sends the Show funnel step. A coin refill adds lives through
 * AddLiveCommand and then flies hearts to the lives counter while input is locked. While the video
 * panel is visible, a coroutine re-checks ad availability every 0.3 seconds.
 */
#pragma warning disable 0649
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.application;
using fenlevio.city;

namespace fenlevio.application
{
    public class OutOfLivesRoot : BaseShopRoot
    {
        public BuyCoinsButton buyCoinsButton;
        public TextMeshProUGUI refillPriceLabel;
        public Button refillLivesButton;
        public TextMeshProUGUI numberOfHeartsLabel;

        public GameObject livesBGPanel;
        public LivesInfoElement livesCountAndTimer;
        public Transform heartImagePosition;
        public Sprite heartSprite;

        [Header("Extend Lives")]
        public GameObject buyExtendedLivesPanel;
        public Button buyExtendedLivesButton;
        public TextMeshProUGUI extendedLivesButtonLabel;
        public Text extendedLivesButtonPriceLabel;
        public Transform extendedLivesImagePosition;

        [Header("Watch Video")]
        public GameObject watchVideoPanel;
        public Button watchVideoButton;
        public GameObject videosAvailablePanel;
        public GameObject videosAvailableButtonLabel;
        public GameObject videosNotAvailablePanel;

        [Inject]
        public ConfigService _configService { private get; set; }
        [Inject]
        public FeatureFlags _featureFlags { private get; set; }
        [Inject]
        public IVideoAdsService _videoAdsService { private get; set; }
        [Inject]
        public AuxEnginesHolder _auxEnginesHolder { private get; set; }

        /// <summary>
        /// Coin price of a full refill, read from LivesShopConfig once at construction.
        /// </summary>
        int _refillCost;
        bool _inGameplay;
        string _flowForTracking;
        TierPath _locationInCity;
        /// <summary>
        /// Created in OnPostConstruct and shared by the refill, coin shop, extended lives and video
        /// tracking calls.
        /// </summary>
        HardCurrencyFlowTrackingData _hardCurrencyFlowTrackingData;
        /// <summary>
        /// Handle of the running availability poll, kept so it can be stopped before a restart or
        /// when a video is requested.
        /// </summary>
        Coroutine _updateWatchVideoButtonRoutine;

        public void ConfigureLocationForTracking (bool inGameplay, string flowForTracking, TierPath locationInCity)
        {
            _inGameplay = inGameplay;
            _flowForTracking = flowForTracking;
            _locationInCity = locationInCity;
        }

        /// <summary>
        /// The maximum comes from LivesConfig for the current lives model and is read fresh on each
        /// use rather than stored.
        /// </summary>
        int GetLivesMax ()
        {
            var livesModel = _userDataModel.GetInventory().GetLivesModel();
            var max = _configService.GetConfig<LivesConfig>().GetLivesMax(livesModel);
            return max;
        }

        bool GetHasBoughtExtendedLives ()
        {
            var livesModel = _userDataModel.GetInventory().GetLivesModel();
            return livesModel.GetHasBoughtExtendedLives();
        }

        public override void OnPostConstruct ()
        {
            base.OnPostConstruct();

            var livesShopConfig = _configService.GetConfig<LivesShopConfig>();
            _refillCost = livesShopConfig.refillCost;

            var lifeMax = GetLivesMax();

            refillLivesButton.AddClickListener(HandleRefillLivesButtonPressed);
            buyCoinsButton.coinsLabel.SetupWithUserInventory(_userDataModel.GetInventory());
            buyCoinsButton.buyButtonPressedSignal.AddListener(HandleCoinsButtonPressed);

            refillPriceLabel.text = L.FormatNumber(_refillCost);
            // The heart count label uses the maximum read at construction and is not refreshed
            // later.
            numberOfHeartsLabel.text = L.Format(LocaKeys.GENERAL_x_label, lifeMax);
            livesCountAndTimer.SetupWithUserInventory(_userDataModel.GetInventory(), _configService.GetConfig<LivesConfig>());

            buyExtendedLivesButton.AddClickListener(HandleExtendedLivesButtonPressed);

            watchVideoButton.AddClickListener(HandleWatchVideoButtonPressed);
            SetupWatchVideoPanel();

            // Reads the fields set by ConfigureLocationForTracking; if that method is called
            // later, this tracking data keeps their default values.
            _hardCurrencyFlowTrackingData = new HardCurrencyFlowTrackingData("refill_lives", _flowForTracking, _inGameplay, _locationInCity);
            _commandFactory.Get<TrackHardCurrencyFunnelCommand>().Execute(_hardCurrencyFlowTrackingData, HardCurrencyFunnelStep.Show);
        }

        protected override void OnNoConnection ()
        {
            // Without a connection the extended-lives offer is hidden, which makes the regular
            // lives background visible again.
            SetExtendedLivesPanelActive(false);
        }

        protected override void OnSetupComplete ()
        {
            SetupExtendedLivesPanel();
        }

        void HandleRefillLivesButtonPressed ()
        {
            StartCoroutine(RefillLivesRoutine());
        }

        IEnumerator RefillLivesRoutine ()
        {
            // The choice is recorded as one refill at the coin price before the spend is
            // attempted.
            _hardCurrencyFlowTrackingData.ProductSelected("refill_lives", 1, _refillCost);
            _commandFactory.Get<TrackHardCurrencyFunnelCommand>().Execute(_hardCurrencyFlowTrackingData, HardCurrencyFunnelStep.ChooseProduct);

            var lifeMax = GetLivesMax();

            var spendCoinsCommand = _commandFactory.Get<SpendCoinsCommand>();
            yield return spendCoinsCommand.ExecuteAsync(_refillCost, _hardCurrencyFlowTrackingData);
            // Lives are added only after a successful spend; on failure the coroutine ends without
            // further action and the dialog stays open.
            if (spendCoinsCommand.WasSuccessful)
            {
                // Calls AddLiveCommand lifeMax times, and each call stops at the maximum: from 2
                // of 5 lives, the first three calls raise the count to 5 and the last two change
                // nothing. Each call that changes the count saves user data.
                for (int i = 0; i < lifeMax; i++)
                {
                    _commandFactory.Get<AddLiveCommand>().Execute(System.DateTime.UtcNow);
                }
                _commandFactory.Get<PlaySoundCommand>().Execute(Sounds.UI.LIVES_REFILLED, true);

                var origin = uiCamera.WorldToScreenPoint(heartImagePosition.transform.position);
                yield return PlayFlyingHeartAnimationSequence(origin, false);

                DismissOnResume();
                // DismissOnResume is requested before the refill confirmation dialog is shown, and
                // this coroutine waits for that dialog.
                yield return _commandFactory.Get<ShowModalDialogCommand<LivesRefilledRoot>>().ExecuteAsync(null, null);
            }
        }

        void HandleCoinsButtonPressed ()
        {
            var trackingData = new PaymentFlowTrackingData(_hardCurrencyFlowTrackingData, false);
            _commandFactory.Get<ShowCoinsShopCommand>().ExecuteAsync(trackingData, true);
        }

        void SetupExtendedLivesPanel ()
        {
            var extendedLivesProduct = _paymentService.GetExtendedLivesProduct();

            // The offer appears only when the payment service returns the product, the feature
            // flag is on and the player has not bought extended lives yet.
            if (extendedLivesProduct != null && _featureFlags.purchaseExtendedLives && !GetHasBoughtExtendedLives())
            {
                SetExtendedLivesPanelActive(true);
                var extendedLivesMax = _configService.GetConfig<LivesConfig>().extendedLivesMax;
                extendedLivesButtonLabel.text = L.Format(LocaKeys.SHOP_extended_lives_in_out_of_lives, extendedLivesMax);
                extendedLivesButtonPriceLabel.text = extendedLivesProduct.priceText;
            }
            else
            {
                SetExtendedLivesPanelActive(false);
            }
        }

        /// <summary>
        /// The extended-lives panel and the lives background are mutually exclusive, so exactly one
        /// of them is active.
        /// </summary>
        void SetExtendedLivesPanelActive (bool active)
        {
            buyExtendedLivesPanel.SetActive(active);
            livesBGPanel.SetActive(!active);
        }

        void HandleExtendedLivesButtonPressed ()
        {
            var trackingData = new PaymentFlowTrackingData(_hardCurrencyFlowTrackingData, true);
            // Tracking data is handed to the base class before BuyRealMoneyShopItem is called.
            ConfigureFlowTrackingData(trackingData);

            var extendedLivesProduct = _paymentService.GetExtendedLivesProduct();
            BuyRealMoneyShopItem(extendedLivesProduct.productId);
        }

        protected override IEnumerator OnPurchaseWasSuccessfulAnimationRoutine(string productId)
        {
            var origin = uiCamera.WorldToScreenPoint(extendedLivesImagePosition.transform.position);
            // After an extended-lives purchase the hearts fly from the extended-lives image with
            // particles, unlike the coin refill.
            yield return PlayFlyingHeartAnimationSequence(origin, true);
        }

        void SetupWatchVideoPanel ()
        {
            var videoAdsConfig = _configService.GetConfig<VideoAdsConfig>();
            var levelPath = _userDataModel.progress.GetMaxTierPath();
            // Any city above 1 qualifies; in city 1 the level must reach requiredLevelsBeaten. For
            // example, with a requirement of 5, level 4 hides the panel and level 5 shows it.
            bool levelRequirementsAreMet = levelPath.City > 1 || levelPath.Level >= videoAdsConfig.livesRefill.requiredLevelsBeaten;

            if (_featureFlags.videoAds && videoAdsConfig.livesRefill.isEnabled && levelRequirementsAreMet)
            {
                watchVideoPanel.SetActive(true);
                UpdateWatchVideoButton();
            }
            else
            {
                watchVideoPanel.SetActive(false);
            }
        }

        /// <summary>
        /// Stops any running poll before starting a new one, so only one poll is active at a time.
        /// </summary>
        void UpdateWatchVideoButton ()
        {
            if (_updateWatchVideoButtonRoutine != null)
            {
                StopCoroutine(_updateWatchVideoButtonRoutine);
            }
            _updateWatchVideoButtonRoutine = StartCoroutine(UpdateWatchVideoButtonRoutine());
        }

        /// <summary>
        /// Each pass resets both panels, shows the one that matches the current ad state, waits 0.3
        /// seconds of unscaled time and restarts itself through UpdateWatchVideoButton, repeating
        /// until it is stopped.
        /// </summary>
        IEnumerator UpdateWatchVideoButtonRoutine ()
        {
            videosAvailablePanel.SetActive(false);
            videosNotAvailablePanel.SetActive(false);

            var state = _videoAdsService.GetState();
            switch (state)
            {
                case VideoAdsService.State.OffersAvailable:
                    watchVideoButton.interactable = true;
                    videosAvailableButtonLabel.SetActive(true);
                    videosAvailablePanel.SetActive(true);
                    break;
                // Any state other than OffersAvailable disables the button.
                default:
                    watchVideoButton.interactable = false;
                    videosNotAvailablePanel.SetActive(true);
                    break;
            }

            yield return new WaitForSecondsRealtime(0.3f);
            UpdateWatchVideoButton();
        }

        void HandleWatchVideoButtonPressed ()
        {
            StartCoroutine(HandleWatchVideoButtonRoutine());
        }

        IEnumerator HandleWatchVideoButtonRoutine ()
        {
            // Polling is stopped during playback so that it cannot re-enable the button meanwhile.
            if (_updateWatchVideoButtonRoutine != null)
            {
                StopCoroutine(_updateWatchVideoButtonRoutine);
            }

            watchVideoButton.interactable = false;
            videosAvailableButtonLabel.SetActive(false);

            var showVideoAdCommand = _commandFactory.Get<ShowVideoAdCommand>();
            yield return showVideoAdCommand.ExecuteAsync("out_of_lives", _inGameplay);
            ShowVideoAdCommand.ShowResult result = showVideoAdCommand.Result;

            switch (result)
            {
                // Only a fully watched ad counts: the WatchVideo step is tracked, a success dialog
                // is shown, and the coroutine ends without restarting the poll.
                case ShowVideoAdCommand.ShowResult.End:
                    DismissOnResume();
                    _commandFactory.Get<TrackHardCurrencyFunnelCommand>().Execute(_hardCurrencyFlowTrackingData, HardCurrencyFunnelStep.WatchVideo);
                    yield return _commandFactory.Get<ShowModalDialogCommand<VideoAdSuccessfulRoot>>().ExecuteAsync(root =>
                    {
                        root.Configure(L.Format(LocaKeys.SHOP_video_ad_successful_life_refilled));
                    }, null);
                    yield break;
                default:
                    break;
            }

            // Any other result restores the button by restarting the poll.
            UpdateWatchVideoButton();
        }

        public override void HandleDismissButtonPressed ()
        {
            // The dismiss button runs the interstitial command before closing the dialog.
            _commandFactory.Get<ShowAlsanorNetInterstitialCommand>().Execute();
            Dismiss();
        }

        Coroutine PlayFlyingHeartAnimationSequence(Vector2 origin, bool withParticles)
        {
            return StartCoroutine(FlyingHeartAnimationSequenceRoutine(origin, withParticles));
        }

        IEnumerator FlyingHeartAnimationSequenceRoutine(Vector2 origin, bool withParticles)
        {
            // Input stays locked until the heart sequence completes, so taps cannot interrupt the
            // animation.
            var lockInputToken = _blockInputEngine.LockInput("Animated hearts");
            yield return CreateFlyingHeartAnimationSequence(origin, withParticles).WaitForCompletion();
            _blockInputEngine.UnlockInput(lockInputToken);
        }

        Sequence CreateFlyingHeartAnimationSequence(Vector2 origin, bool withParticles)
        {
            int livesMax = GetLivesMax();

            var target = uiCamera.WorldToScreenPoint(livesCountAndTimer.amountLabel.transform.position);

            // Flies one heart per maximum life from the origin to the lives amount label, and the
            // counter animates over the sequence's full duration, loops included.
            var sequence = _auxEnginesHolder.flyingIconOverlayEngine.AnimateCurveFlyingIconsSequence(livesMax, origin, target, heartSprite, true, withParticles);
            livesCountAndTimer.AnimateLivesOverTime(livesMax, sequence.Duration(/*includeLoops:*/true));

            return sequence;
        }
    }
}

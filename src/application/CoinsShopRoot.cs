/*
 * A coin shop screen that opens either as a general shop or as an out-of-coins shop with a known
 * shortfall. Configure sets the header and decides which tab holds packages that cover the
 * shortfall and which holds the rest. The OnSetupComplete override marks the store as ready.
 * ShowProducts fills the tabs only after both have run, in either order, by splitting the products
 * on coins versus _missingCoinsAmount. The purchase routines fly coin icons from the bought entry,
 * or from the daily deal panel, to the coin button of the matching tab and count the label up.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace fenlevio.application
{
    public class CoinsShopRoot : BaseRealMoneyShopRoot
    {
        public TextMeshProUGUI headerLabel;

        public CoinsShopTabInfoPanel topPackagesInfoPanel;
        public CoinsShopTab topPackagesTab;

        public CoinsShopTabInfoPanel bottomPackagesInfoPanel;
        public CoinsShopTab bottomPackagesTab;

        public DailyDealBuyPanel dailyDealPanel;

        [Header("Internet availability")]
        public RectTransform enabledPanel;
        public TextMeshProUGUI disabledLabel;

        [Inject]
        protected ICoinsShopDescriptionsConfig _coinsShopDescriptionsConfig;

        [Inject]
        protected AuxEnginesHolder _auxScenesHolder;

        [Inject]
        protected IDateTimeService _dateTimeService;

        [Inject]
        protected ITimerServiceEngine _timerServiceEngine;

        /// <summary>
        /// Tab roles are assigned by SetupForMissingCoins or SetupForNotMissingCoins, and read
        /// later by ShowProducts and the animation routines, so Configure must run before either of
        /// those.
        /// </summary>
        CoinsShopTab _sufficientPackagesTab;
        CoinsShopTabInfoPanel _insufficientPackagesInfoPanel;
        CoinsShopTab _insufficientPackagesTab;
        /// <summary>
        /// Set by Configure and by OnSetupComplete respectively. ShowProducts needs both, so
        /// whichever of the two runs second is the one that actually fills the tabs.
        /// </summary>
        bool _isConfigured;
        bool _isSetup;
        /// <summary>
        /// Stays 0 unless the shop is opened for missing coins, so the filter coins &gt;= 0 places
        /// every package with a non-negative coin count in the sufficient tab.
        /// </summary>
        int _missingCoinsAmount;

        public override void OnPostConstruct()
        {
            base.OnPostConstruct();

            // Both tabs forward the clicked product id to the same base purchase method, so a
            // purchase is handled the same way whichever tab it came from.
            topPackagesTab.onBuyCoinsSignal.AddListener(productId => BuyRealMoneyShopItem(productId));
            bottomPackagesTab.onBuyCoinsSignal.AddListener(productId => BuyRealMoneyShopItem(productId));

            // The daily deal buy listener is attached only when the dailyDeal feature flag is on.
            // Otherwise clicks on that panel dispatch to no handler here.
            if (_featureFlags.dailyDeal)
            {
                dailyDealPanel.onBuyButtonClicked.AddListener(HandleBuyDailyDeal);
            }
        }

        /// <summary>
        /// The missingCoinsAmount argument is only read when isMissingCoins is true. The tab roles
        /// must be set before the _isConfigured flag below.
        /// </summary>
        public void Configure(bool isMissingCoins, int missingCoinsAmount = 0)
        {
            SetupHeader(isMissingCoins);

            if (isMissingCoins)
            {
                SetupForMissingCoins(missingCoinsAmount);
            }
            else
            {
                SetupForNotMissingCoins();
            }

            _isConfigured = true;
            // Returns early if OnSetupComplete has not run yet. In that case OnSetupComplete calls
            // ShowProducts again later.
            ShowProducts();
        }

        void SetupHeader(bool isMissingCoins)
        {
            var headerText = !isMissingCoins ? L.Format(LocaKeys.SHOP_general_shop_header) : L.Format(LocaKeys.SHOP_out_of_coins_header);
            headerLabel.text = headerText;
        }

        void SetupForMissingCoins(int missingCoinsAmount)
        {
            _missingCoinsAmount = missingCoinsAmount;

            // With the split flag, both tabs get their own explanatory label. The bottom info
            // panel is kept as the insufficient panel so it can be hidden along with its tab.
            if (_featureFlags.separateSufficientAndInsufficientCoinPackages)
            {
                topPackagesInfoPanel.label.text = L.Format(LocaKeys.SHOP_package_suggestion_sufficient, L.FormatNumber(_missingCoinsAmount));
                bottomPackagesInfoPanel.label.text = L.Format(LocaKeys.SHOP_package_suggestion_insufficient);

                _sufficientPackagesTab = topPackagesTab;
                _insufficientPackagesTab = bottomPackagesTab;
                _insufficientPackagesInfoPanel = bottomPackagesInfoPanel;
            }
            else
            {
                topPackagesInfoPanel.label.text = L.Format(LocaKeys.SHOP_package_suggestion, L.FormatNumber(_missingCoinsAmount));
                // The bottom info panel is hidden here, and the insufficient panel reference is
                // null, so the later visibility steps never turn it back on.
                bottomPackagesInfoPanel.gameObject.SetActive(false);

                // Without the split flag, the sufficient packages go to the top tab under the
                // single suggestion label, and the rest to the unlabelled bottom tab.
                _sufficientPackagesTab = topPackagesTab;
                _insufficientPackagesTab = bottomPackagesTab;
                _insufficientPackagesInfoPanel = null;
            }

            // The hideInsufficientCoinPackages flag hides the bottom tab and its label in both
            // branches. ShowProducts may still hide them afterwards if no package falls short.
            _insufficientPackagesTab.gameObject.SetActive(!_featureFlags.hideInsufficientCoinPackages);
            if (_insufficientPackagesInfoPanel != null)
            {
                _insufficientPackagesInfoPanel.gameObject.SetActive(!_featureFlags.hideInsufficientCoinPackages);
            }
        }

        /// <summary>
        /// Outside the out-of-coins case, only the top tab is visible and every info label is
        /// hidden. The role fields still point at both tabs so ShowProducts and the animations can
        /// use them.
        /// </summary>
        void SetupForNotMissingCoins()
        {
            topPackagesInfoPanel.gameObject.SetActive(false);
            topPackagesTab.gameObject.SetActive(true);

            bottomPackagesInfoPanel.gameObject.SetActive(false);
            bottomPackagesTab.gameObject.SetActive(false);

            _sufficientPackagesTab = topPackagesTab;
            _insufficientPackagesTab = bottomPackagesTab;
            _insufficientPackagesInfoPanel = bottomPackagesInfoPanel;
        }

        void ShowProducts()
        {
            if (!_isConfigured || !_isSetup)
            {
                return;
            }

            var displayInfos = _commandFactory.Get<GetCoinProductDisplayInfosCommand>().Execute();

            // Example: with 500 coins missing and packages of 300, 1000 and 2500 coins, the top
            // tab gets 1000 and 2500 and the bottom tab gets 300. A package of exactly 500 counts
            // as sufficient.
            var sufficientDisplayInfos = displayInfos.FindAll(p => p.configEntry.coins >= _missingCoinsAmount);
            if (sufficientDisplayInfos.Count == 0)
            {
                // The error is logged, but the empty list is still passed on, so the sufficient
                // tab shows no packages.
                SBDebug.LogError("Too many coins missing for coins shop", _missingCoinsAmount.ToString());
            }
            _sufficientPackagesTab.SetUpCoinProducts(sufficientDisplayInfos, _coinsShopDescriptionsConfig);

            var insufficientDisplayInfos = displayInfos.FindAll(p => p.configEntry.coins < _missingCoinsAmount);
            if (insufficientDisplayInfos.Count > 0)
            {
                _insufficientPackagesTab.SetUpCoinProducts(insufficientDisplayInfos, _coinsShopDescriptionsConfig);
            }
            else
            {
                // When no package falls short, the insufficient tab and its label, if it has one,
                // are hidden rather than left empty.
                _insufficientPackagesTab.gameObject.SetActive(false);

                if (_insufficientPackagesInfoPanel != null)
                {
                    _insufficientPackagesInfoPanel.gameObject.SetActive(false);
                }
            }
        }

        protected override IEnumerator OnPurchaseWasSuccessfulAnimationRoutine(string productId)
        {
            var coinsBought = GetCoinsAmount(productId);
            // Uses the same comparison as ShowProducts, so the tab chosen here is the one that
            // built this product's list element and can look up its position.
            var isSufficient = coinsBought >= _missingCoinsAmount;

            var productTab = !isSufficient ? _insufficientPackagesTab : _sufficientPackagesTab;
            Vector2 coinShopEntryPosition = productTab.GetPositionOfCoinShopEntry(productId);
            Vector2 coinsButtonPosition = productTab.GetCoinButtonScreenPosition();

            var animationSequence = _auxScenesHolder.flyingIconOverlayEngine.AnimateCurveFlyingIconsSequence(
                coinsBought, coinShopEntryPosition, coinsButtonPosition,
                _coinsShopDescriptionsConfig.GetIcon(), false, true
            );

            // Finishes only when the tab's count-up coroutine has waited for the flying-icon
            // sequence to complete.
            yield return productTab.AnimateCoins(coinsBought, animationSequence);
        }

        protected override IEnumerator OnDailyDealPurchaseWasSuccessfulAnimationRoutine(int coinAmount)
        {
            var coinIconPosition = dailyDealPanel.coinIcon.transform.position;
            var startPosition = uiCamera.WorldToScreenPoint(coinIconPosition);
            // Daily deal coins always fly to the sufficient tab's coin button, whichever mode the
            // shop was configured in.
            var coinsButtonPosition = _sufficientPackagesTab.GetCoinButtonScreenPosition();

            var animationSequence = _auxScenesHolder.flyingIconOverlayEngine.AnimateCurveFlyingIconsSequence(
                coinAmount,
                startPosition,
                coinsButtonPosition,
                _coinsShopDescriptionsConfig.GetIcon(),
                false, true
            );
            yield return _sufficientPackagesTab.AnimateCoins(coinAmount, animationSequence);
        }

        protected override void OnSetupComplete()
        {
            // Setup finished, so the offline label is swapped for the product panel before the
            // products are filled in.
            disabledLabel.gameObject.SetActive(false);
            enabledPanel.gameObject.SetActive(true);

            _isSetup = true;
            ShowProducts();

            // Stored in the inherited field so the daily deal purchase handling can read the same
            // deal later.
            _dailyDealSetupVo = _commandFactory.Get<GetDailyDealsSetupVoCommand>().Execute();
            var shouldShowDailyDeal = _dailyDealSetupVo.shouldShowDailyDeal;
            dailyDealPanel.gameObject.SetActive(shouldShowDailyDeal);

            if (shouldShowDailyDeal)
            {
                // Flow tracking data can be absent, in which case the deal id is simply not
                // recorded.
                if (_flowTrackingData != null)
                {
                    _flowTrackingData.SetDailyDealId(_dailyDealSetupVo.dailyDealPurchase.dealId);
                }

                dailyDealPanel.Setup(_dailyDealSetupVo, _timerServiceEngine);
                // The shop is recorded as seen only when a deal was actually shown.
                _userDataModel.ModifyProgress(new MarkDailyDealShopAsSeenTransaction(_dateTimeService));
            }
        }

        /// <summary>
        /// Hides the products and the daily deal and shows the offline label. It does not change
        /// _isSetup.
        /// </summary>
        protected override void OnNoConnection()
        {
            disabledLabel.gameObject.SetActive(true);
            enabledPanel.gameObject.SetActive(false);
            dailyDealPanel.gameObject.SetActive(false);
        }
    }
}

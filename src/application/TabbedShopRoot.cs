/*
 * A shop with a coins tab and a boosts tab. OnPostConstruct builds the boost tab from unlock
 * status and hooks up the buy buttons. OnSetupComplete fills the coin products and the daily deal.
 * Buying a boost opens a modal dialog, which can switch to the coins tab. Purchase routines fly
 * coin icons to the coin button and count it up.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using fenlevio.gameplay;
using UnityEngine;
using UnityEngine.Purchasing;

namespace fenlevio.application
{
    public class TabbedShopRoot : BaseRealMoneyShopRoot
    {
        public CoinsShopTab coinShopTab;
        public BoostsShopTab boostShopTab;

        public DailyDealBuyPanel dailyDealPanel;

        public ShopTabsPanel tabs;

        [Inject]
        protected ICoinsShopDescriptionsConfig _coinsShopDescriptionsConfig;

        [Inject]
        protected IBoostDescriptionConfig _boostDescriptionConfig;

        [Inject]
        protected AuxEnginesHolder _auxScenesHolder;

        [Inject]
        protected IDateTimeService _dateTimeService;

        [Inject]
        protected ITimerServiceEngine _timerServiceEngine;

        public override void OnPostConstruct()
        {
            base.OnPostConstruct();

            // The boost tab is built at construction and does not depend on the store connection,
            // unlike the coin products, which wait for OnSetupComplete.
            SetupBoostShop();
            AddListeners();
        }

        void AddListeners()
        {
            coinShopTab.onBuyCoinsSignal.AddListener(HandleBuyCoinsButtonPressed);
            boostShopTab.onBuyBoostSignal.AddListener(HandleBuyBoostButtonPressed);

            if (_featureFlags.dailyDeal)
            {
                dailyDealPanel.onBuyButtonClicked.AddListener(HandleBuyDailyDeal);
            }
        }

        protected override IEnumerator OnPurchaseWasSuccessfulAnimationRoutine(string productId)
        {
            var coinProducts = _commandFactory.Get<GetCoinProductDisplayInfosCommand>().Execute();
            // Find returns null for an id that is not a coin product, and then no animation plays.
            var coinProduct = coinProducts.Find(p => p.configEntry.productName == productId);

            if (coinProduct != null)
            {
                // The animated amount is the config entry's total coin count, which is used both
                // for the icons and for the count-up.
                var totalCoins = coinProduct.configEntry.CalculateTotalCoins();

                var coinShopEntryPosition = coinShopTab.GetPositionOfCoinShopEntry(productId);
                var coinsButtonPosition = coinShopTab.GetCoinButtonScreenPosition();

                var animationSequence = _auxScenesHolder.flyingIconOverlayEngine.AnimateCurveFlyingIconsSequence(
                    totalCoins, coinShopEntryPosition, coinsButtonPosition,
                    _coinsShopDescriptionsConfig.GetIcon(), false, true
                );

                yield return coinShopTab.AnimateCoins(totalCoins, animationSequence);
            }
        }

        protected override IEnumerator OnDailyDealPurchaseWasSuccessfulAnimationRoutine(int coinAmount)
        {
            var coinIconPosition = dailyDealPanel.coinIcon.transform.position;
            var startPosition = uiCamera.WorldToScreenPoint(coinIconPosition);
            var coinsButtonPosition = coinShopTab.GetCoinButtonScreenPosition();

            var animationSequence = _auxScenesHolder.flyingIconOverlayEngine.AnimateCurveFlyingIconsSequence(
                coinAmount,
                startPosition,
                coinsButtonPosition,
                _coinsShopDescriptionsConfig.GetIcon(),
                false, true
            );
            yield return coinShopTab.AnimateCoins(coinAmount, animationSequence);
        }

        protected override void OnNoConnection()
        {
            // Only the coins tab shows the offline message. The boost tab stays usable and the
            // daily deal is hidden.
            coinShopTab.DisplayNoConnectionMessage();
            dailyDealPanel.gameObject.SetActive(false);
        }

        protected override void OnSetupComplete()
        {
            // Hides the offline label before the coin list elements are built into the content
            // panel.
            coinShopTab.ShowDisabledLabel(false);
            var displayInfos = _commandFactory.Get<GetCoinProductDisplayInfosCommand>().Execute();
            coinShopTab.SetUpCoinProducts(displayInfos, _coinsShopDescriptionsConfig);

            _dailyDealSetupVo = _commandFactory.Get<GetDailyDealsSetupVoCommand>().Execute();
            var shouldShowDailyDeal = _dailyDealSetupVo.shouldShowDailyDeal;
            dailyDealPanel.gameObject.SetActive(shouldShowDailyDeal);
            if (shouldShowDailyDeal)
            {
                if (_flowTrackingData != null)
                {
                    _flowTrackingData.SetDailyDealId(_dailyDealSetupVo.dailyDealPurchase.dealId);
                }

                dailyDealPanel.Setup(_dailyDealSetupVo, _timerServiceEngine);
                _userDataModel.ModifyProgress(new MarkDailyDealShopAsSeenTransaction(_dateTimeService));
            }
        }

        void HandleBuyCoinsButtonPressed(string productId)
        {
            BuyRealMoneyShopItem(productId);
        }

        void SetupBoostShop()
        {
            var boostTypes = BoostTypeHelper.BOOST_TYPES;

            List<BoostProductInfo> boostProductInfos = new List<BoostProductInfo>();
            foreach (var boostType in boostTypes)
            {
                var info = new BoostProductInfo();
                info.boostType = boostType;

                var featureName = UnlockableFeatures.GetFeatureForBoost(boostType);
                info.isUnlocked = _userDataModel.GetProgress().IsFeatureUnlocked(featureName);
                // The unlock level is looked up only for locked boosts. Unlocked boosts keep the
                // default value.
                if (!info.isUnlocked)
                {
                    info.unlockLevel = _commandFactory.Get<fenlevio.city.GetBoostUnlockLevelCommand>().Execute(info.boostType).level;
                }

                boostProductInfos.Add(info);
            }

            boostShopTab.SetUpBoostProducts(boostProductInfos, _boostDescriptionConfig);
        }

        void HandleBuyBoostButtonPressed(BoostType boostType)
        {
            StartCoroutine(ShowPurchaseDialog(boostType));
        }

        IEnumerator ShowPurchaseDialog(BoostType boostType)
        {
            var dialogCommand =
                _commandFactory.Get<ShowModalDialogCommand<BoostShopDialogRoot, BoostShopDialogRoot.UserAction>>();

            // Waits until the boost dialog closes, then reads the action the user chose.
            yield return dialogCommand.ExecuteAsync(
                root => root.SetupWithExistingTrackingFlow(boostType, false, _flowTrackingData.hardCurrencyFlowTrackingData),
                null);

            if (dialogCommand.UserAction == BoostShopDialogRoot.UserAction.BuyCoins)
            {
                // Choosing to buy coins in the boost dialog switches this shop to its coins tab.
                tabs.ShowCoinsTab();
            }
        }
    }
}

/*
 * Shop screen that lists coin packages in a single tab and has an optional out-of-coins mode.
 * After base construction it hides the out-of-coins header and panel and routes the tab's buy
 * signal into the base real-money purchase flow. The setup overrides either fill the tab with the
 * payment service's coin products or show a no-connection message. After a successful purchase,
 * coin icons fly from the bought entry to the coin button while the tab animates the coins.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using fenlevio.application;
using fenlevio.city;

namespace fenlevio.application
{
    public class CoinsShopNoTabsRoot : BaseShopRoot
    {
        public CoinsShopTab coinShopTab;

        [Header("Out of coins")]
        public Transform normalHeaderLabel;
        public Transform outOfCoinsHeaderLabel;
        public Transform outOfCoinsPanel;
        public TextMeshProUGUI coinsMissingAmountLabel;

        [Inject]
        public ICoinsShopDescriptionsConfig _coinsShopDescriptionsConfig { protected get; set; }

        [Inject]
        public AuxEnginesHolder _auxScenesHolder { private get; set; }

        public override void OnPostConstruct ()
        {
            base.OnPostConstruct();

            outOfCoinsHeaderLabel.gameObject.SetActive(false);
            outOfCoinsPanel.gameObject.SetActive(false);

            coinShopTab.onBuyCoinsSignal.AddListener(HandleBuyCoinsButtonPressed);
        }

        /// <summary>
        /// Switches the header to the out-of-coins variant and puts the missing amount, formatted
        /// as a number, into the localized suggestion text; the normal header is not restored
        /// anywhere in this class.
        /// </summary>
        public virtual void ConfigureForOutOfCoins (int coinsMissingAmount)
        {
            normalHeaderLabel.gameObject.SetActive(false);

            outOfCoinsHeaderLabel.gameObject.SetActive(true);
            outOfCoinsPanel.gameObject.SetActive(true);
            coinsMissingAmountLabel.text = L.Format(LocaKeys.SHOP_package_suggestion, L.FormatNumber(coinsMissingAmount));
        }

        void HandleBuyCoinsButtonPressed (string productId)
        {
            BuyRealMoneyShopItem(productId);
        }

        protected override IEnumerator OnPurchaseWasSuccessfulAnimationRoutine (string productId)
        {
            var coinProducts = _paymentService.GetCoinProducts();
            var coinProduct = coinProducts.Find(p => p.configEntry.ProductId == productId);

            int totalAmount = coinProduct.configEntry.CalculateTotalCoins();
            var coinShopEntryPosition = coinShopTab.GetPositionOfCoinShopEntry(productId);
            var coinsButtonPosition = coinShopTab.GetCoinButtonScreenPosition();

            // One icon per coin in the package flies along a curve from the purchased entry to the
            // coin button; the resulting sequence is passed to the tab's AnimateCoins, which this
            // coroutine waits on.
            var animationSequence = _auxScenesHolder.flyingIconOverlayEngine.AnimateCurveFlyingIconsSequence(totalAmount, coinShopEntryPosition, coinsButtonPosition, coinShopTab.coinSprite, true, true);

            yield return coinShopTab.AnimateCoins(productId, totalAmount, animationSequence);
        }

        protected override void OnSetupComplete ()
        {
            // The disabled label is hidden before every coin product is listed with its
            // description.
            coinShopTab.ShowDisabledLabel(false);
            var coinProducts = _paymentService.GetCoinProducts();
            coinShopTab.SetUpCoinProducts(coinProducts, _coinsShopDescriptionsConfig);
        }

        protected override void OnNoConnection ()
        {
            coinShopTab.DisplayNoConnectionMessage();
        }
    }
}

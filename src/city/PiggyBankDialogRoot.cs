/*
 * Modal dialog that shows the piggy bank's coins against a minimum and a maximum target, animates
 * the growth since the player last saw it, and sells the bank's product through the payment
 * service. Configure must run before the open sequence is built, because the sequence, the coin
 * counter and the buy handler all read the stored Config. A polling coroutine keeps the buy button
 * hidden until the store is usable and a price is known, and the button only becomes active once
 * the current amount reaches the minimum. A purchase locks input until one of three payment
 * callbacks releases it.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using fenlevio.application;
using fenlevio.foundation;
using DG.Tweening;

namespace fenlevio.city
{
    public class PiggyBankDialogRoot : AnimatedModalSceneRoot<PiggyBankDialogRoot.Result>
    {
        [Inject]
        protected CommandFactory _commandFactory = null;
        [Inject]
        protected IPaymentService _paymentService = null;
        [Inject]
        protected IReachabilityService _reachabilityService = null;
        [Inject]
        protected ITrackingService _trackingService = null;
        [Inject]
        protected IDateTimeService _dateTimeService = null;
        [Inject]
        protected UserDataModel _userDataModel = null;

        public TextMeshProUGUI descriptionLabel;
        public TextMeshProUGUI piggySpeechBubble;
        public Image piggySpeechBubbleCoin;
        public TextMeshProUGUI minTargetAmountLabel;
        public TextMeshProUGUI maxTargetAmountLabel;
        public TextMeshProUGUI buyLabel;
        public Image amountBarFill;
        public Button buyButton;
        public UIShine buyButtonShine;
        public ParticleSystem buyButtonParticleSystem;
        public Text buyButtonLabel;
        public Button closeButton;
        public Image[] fallingCoins;

        private const float OPEN_SEQUENCE_INIT_DELAY = 0.20f;
        private const float OPEN_SEQUENCE_FILLUP_DURATION = 1.5f;

        /// <summary>
        /// Filled by Configure; the open sequence, the coin counter, the polling routine and the
        /// buy handler all read it.
        /// </summary>
        private Config _currentConfig;
        private BlockInputToken _purchaseBlockToken;
        private PaymentFlowTrackingData _flowTrackingData;

        public enum Result
        {
            Cancel,
            Buy
        }

        /// <summary>
        /// previousAmount is the amount the player last saw and currentAmount the amount now; the
        /// dialog animates from the first to the second.
        /// </summary>
        public struct Config
        {
            public int previousAmount;
            public int currentAmount;

            public int minTargetAmount;
            public int maxTargetAmount;
            public string productId;
            public float usDollarPrice;
        }

        /// <summary>
        /// Each call adds a close listener and starts another polling coroutine, so it is meant to
        /// run once per dialog.
        /// </summary>
        public void Configure(Config config)
        {
            _currentConfig = config;

            closeButton.AddClickListener(HandleCloseButtonClicked);
            StartCoroutine(SetupBuyButtonRoutine());

            descriptionLabel.text = L.Format(LocaKeys.PIGGYBANK_popup_description, config.minTargetAmount);

            // Fullness is judged by the previously seen amount, so before any animation the bubble
            // shows that amount or the full text.
            bool piggyBankIsFull = config.previousAmount >= config.maxTargetAmount;
            piggySpeechBubble.text = !piggyBankIsFull ? L.FormatNumber(config.previousAmount) : L.Format(LocaKeys.PIGGYBANK_popup_full);
            minTargetAmountLabel.text = config.minTargetAmount.ToString();
            maxTargetAmountLabel.text = config.maxTargetAmount.ToString();
            // The bar starts at the previously seen amount. Example: previousAmount 300 and
            // maxTargetAmount 1200 give 0.25; the open sequence then tweens it toward the current
            // amount.
            amountBarFill.fillAmount = (float)config.previousAmount / (float)config.maxTargetAmount;

            HardCurrencyFlowTrackingData flowTrackingData = new HardCurrencyFlowTrackingData("shop", "city_map", false, new TierPath());
            // The same tracking data is later passed to BuyProduct and to the cancelled funnel
            // event.
            _flowTrackingData = new PaymentFlowTrackingData(flowTrackingData, false);

            _trackingService.TrackPaymentFunnel(_flowTrackingData, "open_shop", string.Empty, string.Empty, string.Empty);
        }

        /// <summary>
        /// Hides the buy button and shows the no-connection text. It then checks every 0.5 seconds
        /// of real time until the payment service is safe to shop, the device is online and the
        /// product with productId exists. Only then does it put the localized price on the button,
        /// show it, and enable it if the current amount has reached the minimum; otherwise the
        /// button is shown disabled.
        /// </summary>
        private IEnumerator SetupBuyButtonRoutine()
        {
            EnableBuyButtonAndLabel(false);
            buyLabel.text = L.Format(LocaKeys.SHOP_coin_shop_no_connection);
            buyButton.gameObject.SetActive(false);

            bool hasValidSetup = false;
            // Created once and yielded on every retry.
            var waitingTime = new ReusableWaitForSecondsRealtime(0.5f);

            while(!hasValidSetup)
            {
                if (_paymentService.IsSafeToShop && _reachabilityService.IsOnline)
                {
                    Product product = _paymentService.GetProducts().WithID(_currentConfig.productId);
                    if (product != null)
                    {
                        buyButtonLabel.text = product.metadata.localizedPriceString;
                        hasValidSetup = true;
                    }
                }

                if(!hasValidSetup)
                {
                    yield return waitingTime;
                }
            }

            buyButton.gameObject.SetActive(true);
            EnableBuyButtonAndLabel(_currentConfig.currentAmount >= _currentConfig.minTargetAmount);
        }

        protected override Sequence CreateOpenSequence()
        {
            Sequence sequence = base.CreateOpenSequence();

            // Growth is animated only when the amount rose since it was last seen; otherwise the
            // bar keeps the value set by Configure.
            if (_currentConfig.previousAmount < _currentConfig.currentAmount)
            {
                // Example: 900 of 1200 coins gives 0.75; the tween starts 0.2 seconds in and fills
                // over 1.5 seconds.
                float localFillAmount = (float)_currentConfig.currentAmount / (float)_currentConfig.maxTargetAmount;
                sequence.Insert(OPEN_SEQUENCE_INIT_DELAY, DOTween.To(() => amountBarFill.fillAmount, amount => amountBarFill.fillAmount = amount, localFillAmount, OPEN_SEQUENCE_FILLUP_DURATION));

                int coinsToCount = _currentConfig.currentAmount - _currentConfig.previousAmount;
                // Runs as a separate coroutine outside the sequence, timed with the same delay and
                // duration as the bar tween.
                StartCoroutine(CountCoinsRoutine(coinsToCount, OPEN_SEQUENCE_FILLUP_DURATION));

                sequence.InsertCallback(OPEN_SEQUENCE_INIT_DELAY, () => AudioEngine.Instance.PlaySFX(Sounds.PiggyBank.FALLING_COINS));

                // Coins start transparent, so each stays hidden until its own fade-in.
                foreach (Image coin in fallingCoins)
                {
                    coin.color = new Color(1,1,1,0);
                }

                for (int i = 0; i < fallingCoins.Length; i++)
                {
                    Image coin = fallingCoins[i];
                    // Coins are staggered evenly over the fill duration. With 5 coins each gets
                    // 0.3 seconds, so coin 2 starts at 0.2 + 0.6 = 0.8 seconds.
                    float delay = OPEN_SEQUENCE_FILLUP_DURATION / fallingCoins.Length;

                    Vector3 fromPos = coin.transform.position + new Vector3(100, 250, 0);
                    // From() makes each coin start at fromPos and move back to where it was
                    // placed, while a 0.05 second fade reveals it at the same moment.
                    sequence.Insert(OPEN_SEQUENCE_INIT_DELAY + i * delay, coin.transform.DOLocalMove(fromPos, delay).From());
                    sequence.Insert(OPEN_SEQUENCE_INIT_DELAY + i * delay, coin.DOFade(1, 0.05f));
                }
            }

            // Only one threshold sound plays, and the maximum takes precedence over the minimum.
            // It is appended after everything inserted so far.
            if (_currentConfig.currentAmount >= _currentConfig.maxTargetAmount)
            {
                sequence.AppendCallback(() => AudioEngine.Instance.PlaySFX(Sounds.PiggyBank.MAX_THRESHOLD));
            }
            else if (_currentConfig.currentAmount >= _currentConfig.minTargetAmount)
            {
                sequence.AppendCallback(() => AudioEngine.Instance.PlaySFX(Sounds.PiggyBank.MIN_THRESHOLD));
            }


            if (_currentConfig.currentAmount >= _currentConfig.minTargetAmount)
            {
                sequence.AppendCallback(() =>
                {
                    EnableBuyButtonAndLabel(true);
                });

                // Join places the punch at the same point as the enabling callback, so the button
                // pulses as it turns active.
                sequence.Join(buyButton.transform.DOPunchScale(Vector3.one * 0.1f, 0.5f, 5, 1));
            }

            return sequence;
        }

        /// <summary>
        /// Waits the same 0.2 seconds as the bar, then counts the bubble up in unscaled time. The
        /// shown value is currentAmount minus the rounded remainder. Example: previous 300, current
        /// 500 and amountDelta 200 give a remainder of 100 at t 0.5, so the bubble shows 400; at t
        /// 1 it shows 500.
        /// </summary>
        private IEnumerator CountCoinsRoutine(int amountDelta, float duration)
        {
            yield return new WaitForSecondsRealtime(OPEN_SEQUENCE_INIT_DELAY);

            float delta = 0;
            var actualCoins = _currentConfig.currentAmount;

            while(delta < duration)
            {
                delta += Time.unscaledDeltaTime;
                float t = Mathf.Clamp01(delta / duration);
                int displayedCoins = actualCoins - Mathf.RoundToInt(Mathf.Lerp(amountDelta, 0, t));
                piggySpeechBubble.text = displayedCoins.ToString();

                yield return null;
            }

            // After counting, a full bank replaces the number with the full text, the same text
            // Configure shows for a bank that was already full.
            if (_currentConfig.currentAmount >= _currentConfig.maxTargetAmount)
            {
                piggySpeechBubble.text = L.Format(LocaKeys.PIGGYBANK_popup_full);
            }
        }

        /// <summary>
        /// Switches the button and the info label together; the disabled label names the required
        /// minimum. Removing the listener before adding it lets both the polling routine and the
        /// open sequence call this without stacking click handlers.
        /// </summary>
        private void EnableBuyButtonAndLabel(bool active)
        {
            if (active)
            {
                buyButton.onClick.RemoveListener(HandleBuyButtonClicked);
                buyButton.AddClickListener(HandleBuyButtonClicked);
                buyButton.interactable = true;
                buyButton.targetGraphic.color = Color.white;
                buyButtonShine.SetShineActive(true);
                buyButtonParticleSystem.gameObject.SetActive(true);
                buyButtonParticleSystem.Play(true);
                buyLabel.text = L.Format(LocaKeys.PIGGYBANK_popup_purchase_info_2);
            }
            else
            {
                buyButton.onClick.RemoveListener(HandleBuyButtonClicked);
                buyButton.interactable = false;
                buyButton.targetGraphic.color = new Color(1, 1, 1, 0.3529412f);
                buyButtonShine.SetShineActive(false);
                buyButtonParticleSystem.gameObject.SetActive(false);
                buyLabel.text = L.Format(LocaKeys.PIGGYBANK_popup_purchase_info_1, _currentConfig.minTargetAmount);
            }
        }

        /// <summary>
        /// An offline tap restarts the polling routine, which hides the button until the store is
        /// reachable again. An online tap buys only if the current amount has reached the minimum.
        /// </summary>
        private void HandleBuyButtonClicked()
        {
            if (!_reachabilityService.IsOnline)
            {
                StartCoroutine(SetupBuyButtonRoutine());
            }
            else if (_currentConfig.currentAmount >= _currentConfig.minTargetAmount)
            {
                // Input stays locked from here until a payment callback unlocks it with this
                // token.
                _purchaseBlockToken = _blockInputEngine.LockInput("Purchase piggy bank");
                _commandFactory.Get<TrackPiggyBankActionCommand>().Execute(TrackPiggyBankActionCommand.Action.TapBuy);
                _paymentService.BuyProduct(
                        _currentConfig.productId,
                        _flowTrackingData,
                        OnPurchaseSuccess,
                        OnPurchaseFailure,
                        OnFraudSuspected
                );
            }
        }

        private void OnPurchaseSuccess(string productId)
        {
            _blockInputEngine.UnlockInput(_purchaseBlockToken);

            Dismiss(PiggyBankDialogRoot.Result.Buy);
        }

        /// <summary>
        /// A failure only releases input; the dialog stays open with the button still enabled.
        /// </summary>
        private void OnPurchaseFailure(PurchaseFailureReason reason)
        {
            _blockInputEngine.UnlockInput(_purchaseBlockToken);
        }

        /// <summary>
        /// Unlike a plain failure, suspected fraud is reported to the funnel as cancelled and
        /// closes the dialog with Cancel.
        /// </summary>
        private void OnFraudSuspected()
        {
            _blockInputEngine.UnlockInput(_purchaseBlockToken);
            _trackingService.TrackPaymentFunnel(_flowTrackingData, "cancelled", string.Empty, string.Empty, string.Empty);
            Dismiss(PiggyBankDialogRoot.Result.Cancel);
        }

        private void HandleCloseButtonClicked()
        {
            Dismiss(PiggyBankDialogRoot.Result.Cancel);
        }

        /// <summary>
        /// Gives the back button the same result as the close button.
        /// </summary>
        protected override bool HandleBackButton()
        {
            Dismiss(PiggyBankDialogRoot.Result.Cancel);
            return true;
        }

        /// <summary>
        /// Conditional removes calls to this method from builds where SPIRIT_BUBBLES_CI is not
        /// defined.
        /// </summary>
        [System.Diagnostics.Conditional("SPIRIT_BUBBLES_CI")]
        public void CI_EnableBuyButtonAndLabel(bool active)
        {
            EnableBuyButtonAndLabel(active);
        }
    }
}

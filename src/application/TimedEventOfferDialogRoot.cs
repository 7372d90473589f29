/*
 * Shows a modal timed-event offer: it loads the event theme and reward icons, finds the store
 * product, shows the price with a derived pre-discount price, counts down the time left, and runs
 * the purchase. Configure starts polling for the product and a countdown. The open sequence starts
 * asset loading, which keeps input locked until the opening animation ends. A successful purchase
 * completes the event and swaps the purchase area for a claim button. Claiming, cancelling, expiry
 * and suspected fraud all end in Dismiss with a UserAction.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using TMPro;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using fenlevio;
using fenlevio.foundation;

namespace fenlevio.application
{
	/// <summary>
	/// Main class for the timed event offer dialog.
	/// </summary>
	public class TimedEventOfferDialogRoot : AnimatedModalSceneRoot<TimedEventOfferDialogRoot.UserAction>
	{
		/// <summary>
		/// Result object for the request, tells the caller if we should show a success pop up for the reward.
		/// </summary>
		public struct UserAction
		{
			/// <summary>
			/// Set to true only by the claim path; cancelling dismisses with a default UserAction,
			/// so this is false and the hat list is null.
			/// </summary>
			public bool hasPurchasedOffer;
			/// <summary>
			/// Holds a reference to the dialog's own _offerHatIds list, which is filled while
			/// reward icons load.
			/// </summary>
			public List<string> purchasedHatIds;
		}

		// ---------------------------------------------------------------------
		// Unity members.
		// ---------------------------------------------------------------------
		public Image backgroundFill;
		public Image backgroundImage;
		public Button closeButton;
		public Button purchaseButton;
		public Button claimButton;
		public Transform purchaseButtonContainer;
		public Transform noConnectionContainer;
		public Text purchaseButtonLabel;
		/// <summary>
		/// Slots are filled in order from the offer's rewards; slots beyond the reward count are
		/// left unconfigured but still get the jump-in animation.
		/// </summary>
		public List<RewardsDialogItemBehaviour> rewardItems;
		public TextMeshProUGUI discountBadgeLabel;
		public Text oldPriceLabel;
		public Transform oldPriceContainer;
		public TextMeshProUGUI timerLabel;

		[Header("Animation")]
		public TextMeshProUGUI titleLabel;
		public CanvasGroup timerCanvasGroup;
		public Transform rewardItemAnimationOrigin;
		public CanvasGroup discountBadgeCanvasGroup;
		public CanvasGroup purchaseAreaCanvasGroup;
		public CanvasGroup claimButtonCanvasGroup;

		// ---------------------------------------------------------------------
		// Service members.
		// ---------------------------------------------------------------------
		[Inject] protected ContentService _contentService;
		[Inject] protected IReachabilityService _reachabilityService;
		[Inject] protected IPaymentService _paymentService;
		[Inject] protected CommandFactory _commandFactory;
		[Inject] protected ConfigService _configService;
		[Inject] protected IDateTimeService _dateTimeService;
		[Inject] protected ITrackingService _trackingService;

		// ---------------------------------------------------------------------
		// Private members.
		// ---------------------------------------------------------------------
		private OfferTimedEvent _timedEvent;
		private Product _product;
		/// <summary>
		/// Held only while a purchase request is pending; each of the three purchase callbacks
		/// releases it.
		/// </summary>
		private BlockInputToken _purchaseBlockToken;
		/// <summary>
		/// Non-null only while assets load and the opening animation plays; OnDestroy uses this to
		/// release a lock that was never cleared.
		/// </summary>
		private BlockInputToken _loadBlockToken;
		private OfferConfigEntry _offer;
		private readonly List<string> _offerHatIds = new List<string>();
		/// <summary>
		/// Created once in Configure and shared by the open, purchase and cancel funnel events, so
		/// all three are tracked under the same flow.
		/// </summary>
		private PaymentFlowTrackingData _flowTrackingData;

		/// <summary>
		/// This method should be called right after the prefab is instantiated.
		/// </summary>
		public void Configure(OfferTimedEvent timedEvent)
		{
			_timedEvent = timedEvent;
			var offerId = _timedEvent.GetOfferId();
			var offersConfig = _configService.GetConfig<OffersConfig>();
			// Later setup and loading read _offer's rewards and discount directly, so the offer id
			// has to resolve to an entry here.
			_offer = offersConfig.GetEntryForOfferId(offerId);

			// Both coroutines run on this component; the setup routine keeps polling until a
			// product is found, and the timer loops until the object goes away.
			StartCoroutine(SetupOfferRoutine());
			StartCoroutine(UpdateTimerRoutine());

			var hcflow = new HardCurrencyFlowTrackingData("shop", "city_map");
			_flowTrackingData = new PaymentFlowTrackingData(hcflow);
			_trackingService.TrackPaymentFunnel(
				_flowTrackingData,
				"open_shop", string.Empty, string.Empty, string.Empty
			);
		}

		public override void OnPostConstruct()
		{
			base.OnPostConstruct();

			closeButton.AddClickListener(HandleCloseButton);
			purchaseButton.AddClickListener(HandlePurchaseButton);
			claimButton.AddClickListener(HandleClaimButtonClick);
			// Starts payment initialization early, because SetupOfferRoutine waits for
			// IsSafeToShop before it asks for the product.
			_paymentService.TryInitialize();

			// The claim button stays hidden until a purchase succeeds; HandleCloseButton also uses
			// its active state to choose between claiming and cancelling.
			claimButtonCanvasGroup.gameObject.SetActive(false);
		}

		protected override Sequence CreateOpenSequence()
		{
			// Hides the dialog, and the returned sequence only schedules the asset load; the real
			// opening animation is built after loading in LoadRequiredAssetsRoutine.
			canvasGroup.alpha = 0;
			return TweenFactory.UISequence().SetRecyclable(true).SetAutoKill(true)
				.InsertCallback(0, LoadRequiredAssets);
		}

		protected override bool HandleBackButton()
		{
			CancelAndDismiss();
			return true;
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();

			// A dialog closed while still loading never reaches the unlock of its routine.
			if (_loadBlockToken != null)
			{
				_blockInputEngine.UnlockInput(_loadBlockToken);
				_loadBlockToken = null;
			}
		}

		private void HandlePurchaseButton()
		{
			PurchaseAndDismiss();
		}

		private void HandleCloseButton()
		{
			// After a successful purchase the claim button is showing, so closing counts as
			// claiming and reports the purchase instead of a cancel.
			if (claimButtonCanvasGroup.gameObject.activeInHierarchy)
			{
				HandleClaimButtonClick();
			}
			else
			{
				CancelAndDismiss();
			}
		}

		private void HandleClaimButtonClick()
		{
			Dismiss(new UserAction
			{
				hasPurchasedOffer = true,
				purchasedHatIds = _offerHatIds
			});
		}

		// ---------------------------------------------------------------------
		// Asset Loading.
		// ---------------------------------------------------------------------
		private void LoadRequiredAssets()
		{
			StartCoroutine(LoadRequiredAssetsRoutine());
		}

		private IEnumerator LoadRequiredAssetsRoutine()
		{
			// The lock is held across every load and the whole opening animation, so no button can
			// be pressed on a half-built dialog.
			_loadBlockToken = _blockInputEngine.LockInput("Load required assets for timed event offer");
			var timedEventContentLoader = _contentService.GetTimedEventContentLoader();
			var offerThemeLoadOperation = timedEventContentLoader.LoadOfferThemeDescriptionConfig(_timedEvent.config.contentId);
			yield return offerThemeLoadOperation.Await();

			var themeDescription = offerThemeLoadOperation.GetResult();
			backgroundFill.sprite = themeDescription.backgroundFill;
			backgroundImage.sprite = themeDescription.backgroundImage;

			// Walks the UI slots and fills only those that have a matching reward; with 3 slots
			// and 2 rewards the third slot is left as it is, and rewards beyond the slot count are
			// ignored.
			for (int i = 0; i < rewardItems.Count; i++)
			{
				if (i < _offer.rewards.Count)
				{
					var rewardConfig = _offer.rewards[i];
					var rewardItem = rewardItems[i];
					HatIconDescriptionConfig iconDescription = null;
					if (rewardConfig.IsHat)
					{
						_offerHatIds.Add(rewardConfig.itemId);
						var customizationContentLoader = _contentService.GetCharacterCustomizationContentLoader();
						var customizationLoadOperation = customizationContentLoader.LoadHatIconSprite(rewardConfig.itemId);
						// Hat icons load one after another, so the dialog waits for every hat
						// before it appears.
						yield return customizationLoadOperation.Await();
						iconDescription = customizationLoadOperation.GetResult();
					}
					rewardItem.ConfigureWithRewardItemConfig(rewardConfig, iconDescription);
				}
			}

			// Shows the dialog, then adds title, badge and timer tweens to the base open sequence;
			// each From() tween moves from the given value back to the value set in the editor.
			canvasGroup.alpha = 1.0f;
			var openSequence = base.CreateOpenSequence()
				.Insert(0.1f, DOTween.To(() => titleLabel.alpha, a => titleLabel.alpha = a, 0.0f, 0.1f).From())
				.Insert(0.1f, titleLabel.transform.DOLocalMoveY(100, 0.2f).From(true))
				.Insert(0.2f, discountBadgeCanvasGroup.DOFade(0, 0.1f).From())
				.Insert(0.2f, discountBadgeCanvasGroup.transform.DOScale(1.5f, 0.2f).From().SetEase(Ease.OutBack))
				.Insert(0.3f, timerCanvasGroup.DOFade(0, 0.1f).From())
				.Insert(0.3f, timerCanvasGroup.transform.DOLocalMoveY(100, 0.2f).From(true));

			foreach (var rewardItem in rewardItems)
			{
				openSequence.Insert(0.1f, rewardItem.CreateJumpInFromPositionAnimation(rewardItemAnimationOrigin.position));
			}

			yield return openSequence.WaitForCompletion();

			_blockInputEngine.UnlockInput(_loadBlockToken);
			_loadBlockToken = null;
		}

		private IEnumerator UpdateTimerRoutine()
		{
			var waitTime = new ReusableWaitForSecondsRealtime(0.25f);

			while (true)
			{
				var serverTime = _dateTimeService.Now(DateTimeType.Server);
				var timeLeft = _timedEvent.TimeLeft(serverTime);

				// With more than one day left it shows whole days plus one: 2 days 5 hours gives
				// TotalDays 2.2, Days 2, label 3. With one day or less it uses the hours format.
				if (timeLeft.TotalDays > 1)
				{
					timerLabel.text = L.Format(LocaKeys.EVENT_offer_timer_countdown_days, timeLeft.Days +  1);
				}
				else
				{
					timerLabel.text = timeLeft.ToLabelText(TimeSpanExtensions.ForceLevel.Hours);
				}

				// Dismisses only when the event has expired and has not been completed, so an
				// offer bought just before expiry keeps the dialog open for claiming.
				if (_timedEvent.IsExpired(serverTime) && !_timedEvent.IsComplete())
				{
					CancelAndDismiss();
				}

				yield return waitTime;
			}
		}

		// ---------------------------------------------------------------------
		// Setup offer.
		// ---------------------------------------------------------------------
		private IEnumerator SetupOfferRoutine()
		{
			// Shows the no-connection area instead of the purchase button until a product is
			// available.
			SetPurchaseButtonEnabled(false);

			var hasValidSetup = false;

			var waitingTime = new ReusableWaitForSecondsRealtime(.5f);
			while (!hasValidSetup)
			{
				// Polls every half second until the store is ready, the device is online and the
				// offer product resolves; then it stops.
				if (_paymentService.IsSafeToShop && _reachabilityService.IsOnline)
				{
					var product = GetOfferProductFromPaymentService();
					if (product != null)
					{
						SetupWithProduct(product);
						hasValidSetup = true;
					}
				}

				if (!hasValidSetup)
				{
					yield return waitingTime;
				}
			}

			SetPurchaseButtonEnabled(true);
		}

		private void SetupWithProduct(Product product)
		{
			_product = product;

			purchaseButtonLabel.text = product.metadata.localizedPriceString;
			discountBadgeLabel.text = L.Format(LocaKeys.GENERAL_discount_percentage, _offer.discountPercent);

			// Despite the name, this is the product's current store price, from which the
			// pre-discount price is rebuilt.
			var priceWithoutDiscount = product.metadata.localizedPrice;
			var value = 100 - _offer.discountPercent;

			// Example: price 9.99 and discount 40 give value 60 and 9.99 / 60 * 100 = 16.65, which
			// the adjustment turns into 16.99. A discount of 100 makes value zero, and the decimal
			// division throws.
			var oldPrice = priceWithoutDiscount / value * 100;
			oldPrice = AdjustOldPriceToLookLikeNewPrice(oldPrice, priceWithoutDiscount);

			var isoCode = product.metadata.isoCurrencyCode;
			// Looks for specific cultures whose region uses the store's currency code. It prefers
			// the current localization culture, else takes the first match; with no match the old
			// price is hidden.
			var cultures = CultureInfo.GetCultures(CultureTypes.AllCultures);
			CultureInfo current = null;
			var oldPriceText = string.Empty;

			var allCurrentSymbolCultures = new List<CultureInfo>();
			foreach (CultureInfo ci in cultures)
			{
				if (ci.IsNeutralCulture) continue;

				RegionInfo ri;
				// The cache is static, so it is shared across all dialog instances; LCIDs whose
				// RegionInfo construction throws are not cached and are tried again on each setup.
				if (!_regionInfoCache.TryGetValue(ci.LCID, out ri))
				{
					try
					{
						ri = new RegionInfo(ci.LCID);
						_regionInfoCache[ci.LCID] = ri;
					}
					catch
					{
						ri = null;
					}
				}
				if (ri != null && ri.ISOCurrencySymbol == isoCode)
				{
					allCurrentSymbolCultures.Add(ci);
				}
			}

			current = allCurrentSymbolCultures.Find(ci => Equals(ci, LocalizationService.GetCurrentCulture()));
			if (current == null && allCurrentSymbolCultures.Count > 0) current = allCurrentSymbolCultures[0];

			if (current != null)
			{
				// Formats as currency with the matched culture's number format, so symbol and
				// separators follow that culture rather than the device.
				oldPriceText = oldPrice.ToString("C", current.NumberFormat);
			}

			if (string.IsNullOrEmpty(oldPriceText))
			{
				oldPriceContainer.gameObject.SetActive(false);
			}
			else
			{
				oldPriceLabel.text = oldPriceText;
			}

		}

		private static readonly Dictionary<int, RegionInfo> _regionInfoCache = new Dictionary<int, RegionInfo>();

		/// <summary>
		/// Since the discount has to look closer to the original price, we need to adjust the calculated value (i.e. 17.52) to end in the same cents as the store price (i.e. 17.55).
		/// Note: Adjustments have precision 0.01, larger adjustments are not possible.
		/// </summary>
		/// <param name="oldPrice">The value that <b>should (but doesn't fit)</b> full values or ends in 0.50 and needs to be adjusted</param>
		private static decimal AdjustOldPriceToLookLikeNewPrice(decimal oldPrice, decimal newPrice)
		{
			oldPrice = Math.Round(oldPrice, 2);
			newPrice = Math.Round(newPrice, 2);
			// After rounding to two places, this gives the cents as a number from 0 to 99, e.g.
			// 16.65 gives 65.
			var newCents = newPrice * 100 % 100;
			var oldCents = oldPrice * 100 % 100;

			var adjustedOldPrice = oldPrice;
			if (oldCents != newCents)
			{
				// Swaps the cents and keeps the whole units, so the result can move up or down by
				// up to 0.99: 20.10 with a new price of 4.99 becomes 20.99.
				adjustedOldPrice = oldPrice - oldCents / 100 + newCents / 100;
			}

			return adjustedOldPrice;
		}

		private Product GetOfferProductFromPaymentService()
		{
			return _commandFactory.Get<GetTimedEventOfferProductCommand>().Execute(_timedEvent);
		}

		private void SetPurchaseButtonEnabled(bool isEnabled)
		{
			// Exactly one of the purchase button and the no-connection notice is visible at a
			// time.
			purchaseButtonContainer.gameObject.SetActive(isEnabled);
			noConnectionContainer.gameObject.SetActive(!isEnabled);
		}

		// ---------------------------------------------------------------------
		// Purchase product.
		// ---------------------------------------------------------------------
		private void PurchaseAndDismiss()
        {
			// When offline, no purchase is attempted; restarting setup hides the button and polls
			// until the product is available again.
			if (!_reachabilityService.IsOnline)
			{
				StartCoroutine(SetupOfferRoutine());
				return;
			}

			_purchaseBlockToken = _blockInputEngine.LockInput("Purchase timed event offer");
			_paymentService.BuyProduct(
				productId: _product.definition.id,
				flowTrackingData: _flowTrackingData,
				onSuccess: OnPurchaseSuccess, 
				onFailure: OnPurchaseFailure,
				onFraudSuspected: OnFraudSuspected);
        }

		private void OnPurchaseSuccess(string productId)
		{
			_blockInputEngine.UnlockInput(_purchaseBlockToken);
			// The event is marked complete before the transition, so the timer routine no longer
			// dismisses the dialog once the event expires.
			_commandFactory.Get<CompleteTimedEventOfferCommand>().Execute(_timedEvent);
			ShowSuccessAndDismiss();
		}

		private void OnPurchaseFailure(PurchaseFailureReason reason)
		{
			// A failed purchase only releases input, leaving the dialog open so the player can try
			// again.
			_blockInputEngine.UnlockInput(_purchaseBlockToken);
		}

		private void OnFraudSuspected()
		{
			_blockInputEngine.UnlockInput(_purchaseBlockToken);
			CancelAndDismiss();
		}

		private void ShowSuccessAndDismiss()
		{
			StartCoroutine(PurchaseSuccessfulTransitionRoutine());
		}

		private IEnumerator PurchaseSuccessfulTransitionRoutine()
		{
			var blockToken = _blockInputEngine.LockInput("Purchase successful animation");

			// Gives a moment to the user to realize that they've actually payed towards the offer.
			yield return null;

			// Swaps the purchase area and timer for the claim button; the claim button is
			// activated first so its From() tweens can play, and the faded groups are deactivated
			// at the end.
			var sequence = TweenFactory.UISequence()
				.SetAutoKill(true)
				.InsertCallback(0, () => claimButtonCanvasGroup.gameObject.SetActive(true))
				.Insert(0, purchaseAreaCanvasGroup.DOFade(0.0f, 0.2f))
				.Insert(0, purchaseAreaCanvasGroup.transform.DOLocalMoveY(-100, 0.2f).SetRelative(true))
				.Insert(0, claimButtonCanvasGroup.DOFade(0.0f, 0.2f).From())
				.Insert(0, claimButtonCanvasGroup.transform.DOLocalMoveY(100, 0.2f).From(true))
				// Fade out timer canvas group
				.Insert(0, timerCanvasGroup.DOFade(0.0f, 0.1f))
				.Insert(0, timerCanvasGroup.transform.DOLocalMoveY(-100, 0.2f).SetRelative(true))
				.AppendCallback(() =>
				{
					purchaseAreaCanvasGroup.gameObject.SetActive(false);
					timerCanvasGroup.gameObject.SetActive(false);
				});

			yield return sequence.WaitForCompletion();
			_blockInputEngine.UnlockInput(blockToken);
		}

		// ---------------------------------------------------------------------
		// Cancel offer for user.
		// ---------------------------------------------------------------------
		private void CancelAndDismiss()
		{
			// Records the cancel in the payment funnel, then dismisses with a default UserAction
			// whose hasPurchasedOffer is false.
			_trackingService.TrackPaymentFunnel(
				_flowTrackingData,
				"cancelled", string.Empty, string.Empty, string.Empty
			);
			Dismiss(new UserAction());
		}
	}
}

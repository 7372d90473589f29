/*
 * A modal dialog that offers three ways to get lives: spend coins on a full refill, watch a video
 * ad, or ask connected friends. OnPostConstruct hooks handlers to each panel's signal and sets up
 * every panel from the inventory and configs. The caller should then call Configure, because the
 * refill and coin-shop handlers reuse the tracking data that Configure creates. The refill and
 * video flows run as coroutines. Each grants lives through a helper that caps them at the maximum,
 * sets the dialog result, and opens a follow-up dialog. The coin refill also plays a flying-heart
 * animation that blocks input until it ends.
 */
using System.Collections;
using DG.Tweening;
using fenlevio.city;
using fenlevio.foundation;
using UnityEngine;
using UnityEngine.UI;

namespace fenlevio.application
{
	public class LivesDialogRoot : AnimatedModalSceneRoot<LivesDialogRoot.Result>
	{
		public Camera uiCamera;
		public Button dismissButton;

		[Header("Top UI")]
		public LivesInfoElement livesCountAndTimer;
		public BuyCoinsButton buyCoinsButton;

		[Header("Panels")]
		public LivesRefillPanel refillPanel;
		public LivesVideoPanelBehaviour videoAdPanel;
		public FacebookPanel facebookPanel;
		public LivesConnectedFacebookPanel connectedFacebookPanel;

		[Header("Heart animation")]
		public Sprite heartSprite;
		public Image waveImage;
		public ParticleSystem impactParticleSystem;

		[Inject] protected UserDataModel _userDataModel;
		[Inject] protected ConfigService _configService;
		[Inject] protected AuxEnginesHolder _auxEnginesHolder;
		[Inject] protected IFacebookService _facebookService;
		[Inject] protected IVideoAdsService _videoAdsService;
		[Inject] protected FacebookModel _facebookModel;
		[Inject] protected FeatureFlags _featureFlags;
		[Inject] protected IReachabilityService _reachabilityService;
		[Inject] protected CommandFactory _commandFactory;
		[Inject] protected ITimedEventsService _timedEventsService;
		[Inject] protected IDateTimeService _dateTimeService;

		HardCurrencyFlowTrackingData _hardCurrencyFlowTrackingData;
		LivesShopConfig _livesShopConfig;
		LivesConfig _livesConfig;
		VideoAdsConfig _videoAdsConfig;
		ILivesModelReadonly _livesInventory;
		bool _inGameplay;

		/// <summary>
		/// The value the dialog reports when it closes: Cancel from the dismiss and back buttons,
		/// BuyLives after a coin refill, WatchVideoAd after a completed ad.
		/// </summary>
		public enum Result
		{
			Cancel,
			BuyLives,
			WatchVideoAd
		}

		public LivesDialogRoot()
		{
		}

		public override void OnPostConstruct()
		{
			buyCoinsButton.buyButtonPressedSignal.AddListener(HandleCoinsButtonPressed);

			refillPanel.refillSignal.AddListener(HandleRefillLivesButtonPressed);
			videoAdPanel.watchVideoSignal.AddListener(HandleWatchVideoButtonPressed);
			connectedFacebookPanel.askForLivesButtonSignal.AddListener(HandleAskForLivesButton);

			dismissButton.AddClickListener(HandleDismissButtonPressed);

			_livesInventory = _userDataModel.GetInventory().GetLivesModel();
			_livesShopConfig = _configService.GetConfig<LivesShopConfig>();
			_livesConfig = _configService.GetConfig<LivesConfig>();
			_videoAdsConfig = _configService.GetConfig<VideoAdsConfig>();

			var facebookUIDataProvider = new FacebookUIDataProvider(_facebookService, _facebookModel, _userDataModel, default(city.FacebookUIScoreData));

			refillPanel.Configure(_livesShopConfig, _livesConfig, _userDataModel.GetInventory().GetLivesModel(),
				_featureFlags, _dateTimeService, _timedEventsService);
			videoAdPanel.Configure(_videoAdsService, _videoAdsConfig, _livesInventory, _livesConfig, _reachabilityService, _userDataModel.GetInventory().GetVideoAdsInventory());
			facebookPanel.Configure(facebookUIDataProvider);
			connectedFacebookPanel.Configure(facebookUIDataProvider);
			livesCountAndTimer.SetupAndStartUpdateRoutine(_userDataModel.GetInventory(), _livesConfig, _timedEventsService, _dateTimeService);
			buyCoinsButton.coinsLabel.SetupWithUserInventory(_userDataModel.GetInventory());
			// When this flag is on, the coins button is shown but cannot be pressed.
			if (_featureFlags.autoBuyIfEnoughCoinsBought)
			{
				buyCoinsButton.buyButton.interactable = false;
			}

			TierPath maximumPathReached = _userDataModel.GetProgress().GetMaxTierPath();
			// Reaching any city after the first is enough to unlock the panel; in the first city
			// the level must reach the threshold. For example, City 1 Level 3 with a threshold of
			// 5 gives false, while City 2 gives true at any level.
			bool videoAdsPanelVisibleByUnlocks = maximumPathReached.City > 1 || maximumPathReached.Level >= _videoAdsConfig.livesRefill.requiredLevelsBeaten;
			// All three conditions must hold before the ads are refreshed; otherwise the video
			// panel is hidden.
			if (_featureFlags.videoAds && _videoAdsConfig.livesRefill.isEnabled && videoAdsPanelVisibleByUnlocks)
			{
				_commandFactory.Get<RefreshVideoAdsCommand>().Execute();
			}
			else
			{
				videoAdPanel.gameObject.SetActive(false);
			}

			bool hasUnclaimedFacebookConnectionBonus = _commandFactory.Get<IsFacebookConnectBonusAvailableCommand>().Execute();

			facebookPanel.SetFacebookConnectionBonusState(_configService.GetConfig<GeneralConfig>().facebookConnectionBonusConfig.rewardAmount,
				hasUnclaimedFacebookConnectionBonus);

			// The base method is called last, after every panel has been configured and
			// subscribed.
			base.OnPostConstruct();
		}

		/// <summary>
		/// Stores the gameplay context for the video ad call and builds the tracking data that
		/// later handlers update and pass on. The Show funnel step is logged at once.
		/// </summary>
		public void Configure(bool inGameplay, string flowForTracking, TierPath locationInCity)
		{
			_inGameplay = inGameplay;
			_hardCurrencyFlowTrackingData = new HardCurrencyFlowTrackingData("refill_lives", flowForTracking, inGameplay, locationInCity);
			_commandFactory.Get<TrackHardCurrencyFunnelCommand>().Execute(_hardCurrencyFlowTrackingData, HardCurrencyFunnelStep.Show);
		}

		void HandleCoinsButtonPressed()
		{
			var paymentFlowTrackingData = new PaymentFlowTrackingData(_hardCurrencyFlowTrackingData);
			_commandFactory.Get<ShowCoinsShopCommand>().ExecuteAsync(paymentFlowTrackingData);
		}

		void HandleRefillLivesButtonPressed()
		{
			StartCoroutine(RefillLivesRoutine());
		}

		void HandleWatchVideoButtonPressed()
		{
			StartCoroutine(WatchVideoRoutine());
		}

		void HandleAskForLivesButton()
		{
			_commandFactory.Get<ShowModalDialogCommand<SendLifeRequestsDialogRoot>>().ExecuteAsync(root => { root.Configure(false); });
		}

		IEnumerator RefillLivesRoutine()
		{
			// The refill is logged as a single product, quantity 1, at the configured coin cost.
			_hardCurrencyFlowTrackingData.ProductSelected("refill_lives", 1, _livesShopConfig.refillCost);
			_commandFactory.Get<TrackHardCurrencyFunnelCommand>().Execute(_hardCurrencyFlowTrackingData, HardCurrencyFunnelStep.ChooseProduct);

			SpendCoinsCommand spendCoinsCommand = _commandFactory.Get<SpendCoinsCommand>();
			// Waits for the spend to finish. If it fails, the routine ends here and the dialog
			// stays open with no result.
			yield return spendCoinsCommand.ExecuteAsync(_livesShopConfig.refillCost, _hardCurrencyFlowTrackingData);
			if (spendCoinsCommand.WasSuccessful)
			{
				// This is the maximum, not the number missing. AwardLives trims the grant, but the
				// animation still flies this full count. For example, with a max of 5 and 2 lives
				// held, 3 lives are granted and 5 hearts fly.
				var awardedLivesCount = _livesConfig.GetLivesMax(_livesInventory);
				AwardLives(awardedLivesCount, "purchased_with_coins", _hardCurrencyFlowTrackingData.uuid);
				if (spendCoinsCommand.HasSpentPurchasedCoinsAutomatically)
				{
					// A real-time pause, unaffected by the time scale, that is added only when
					// purchased coins were spent automatically.
					yield return new WaitForSecondsRealtime(0.3f);
				}
				yield return PlayFlyingHeartAnimationSequence(refillPanel.heartImageTransform, awardedLivesCount, false);
				// The result is set before the follow-up dialog opens, and the routine waits for
				// that dialog.
				DismissOnResume(Result.BuyLives);
				yield return _commandFactory.Get<ShowModalDialogCommand<LivesRefilledRoot>>().ExecuteAsync();
			}
		}

		/// <summary>
		/// Reads the config and lives model again and caps the grant at the room left under the
		/// maximum. For example, with a max of 5, 4 lives held and 1 requested, 1 is granted. With
		/// 5 held the cap is 0, and nothing is claimed or tracked.
		/// </summary>
		void AwardLives(int amount, string source, string transactionId)
		{
			var livesConfig = _configService.GetConfig<LivesConfig>();
			var livesInventory = _userDataModel.GetInventory().GetLivesModel();
			amount = Mathf.Min(livesConfig.GetLivesMax(livesInventory) - livesInventory.GetLives(), amount);
			if (amount > 0)
			{
				var resultHearts = new RewardItemConfig()
				{
					type = RewardItemType.Lives.ToString(),
					amount = amount
				};

				ClaimRewardItemTrackingData trackingData = new ClaimRewardItemTrackingData();
				_commandFactory.Get<ClaimRewardItemCommand>().Execute(resultHearts, source, transactionId, false, ref trackingData);
			}
		}

		IEnumerator WatchVideoRoutine()
		{
			// The panel stays in its watching state on success; it is reset only on the failure
			// path below.
			videoAdPanel.SetToWatchingState(true);

			ShowVideoAdCommand showVideoAdCommand = _commandFactory.Get<ShowVideoAdCommand>();
			yield return showVideoAdCommand.ExecuteAsync("out_of_lives", _inGameplay);
			ShowVideoAdCommand.ShowResult showVideoAdResult = showVideoAdCommand.Result;
			// Any result other than End counts as no reward.
			if (showVideoAdResult != ShowVideoAdCommand.ShowResult.End)
			{
				// Not successful video, or no video shown, things stop here
				videoAdPanel.SetToWatchingState(false);
				yield break;
			}

			DismissOnResume(Result.WatchVideoAd);
			
			// Video rewards carry an empty transaction id, unlike coin refills, which pass the
			// tracking uuid.
			AwardLives(1, "video_ad", string.Empty);
			// Records one more watched video for lives in the inventory.
			_userDataModel.ModifyInventory(new IncreaseWatchedVideosForLivesTransaction());
			_commandFactory.Get<TrackHardCurrencyFunnelCommand>().Execute(_hardCurrencyFlowTrackingData, HardCurrencyFunnelStep.WatchVideo);
			
			yield return _commandFactory.Get<ShowModalDialogCommand<VideoAdSuccessfulRoot>>().ExecuteAsync(root =>
			{
				root.Configure(L.Format(LocaKeys.SHOP_video_ad_successful_life_refilled));
			});
		}

		Coroutine PlayFlyingHeartAnimationSequence(Transform origin, int awaredLivesCount, bool withParticles)
		{
			return StartCoroutine(FlyingHeartAnimationSequenceRoutine(origin, awaredLivesCount, withParticles));
		}

		IEnumerator FlyingHeartAnimationSequenceRoutine(Transform origin, int awaredLivesCount, bool withParticles)
		{
			// Input stays locked through the whole sequence plus a 0.3 s real-time tail, then the
			// same token unlocks it.
			var lockInputToken = _blockInputEngine.LockInput("Animated hearts");

			yield return CreateFlyingHeartAnimationSequence(origin, awaredLivesCount, withParticles).WaitForCompletion();

			yield return new WaitForSecondsRealtime(0.3f);

			_blockInputEngine.UnlockInput(lockInputToken);
		}

		Sequence CreateFlyingHeartAnimationSequence(Transform origin, int awaredLivesCount, bool withParticles)
		{
			// Both ends are turned into screen points with the UI camera because the overlay
			// engine animates between screen positions.
			Vector3 targetScreenPos = uiCamera.WorldToScreenPoint(livesCountAndTimer.amountLabel.transform.position);
			Vector3 originScreenPos = uiCamera.WorldToScreenPoint(origin.position);

			const float bounceDuration = 0.2f;

			// The engine also returns when the middle of the flight happens, which drives the
			// lives label below.
			var sequence = _auxEnginesHolder.flyingIconOverlayEngine.AnimatePhasedIconSequence(awaredLivesCount, originScreenPos, targetScreenPos,
				heartSprite, impactParticleSystem, FlyingIconOverlayRoot.MultiPhasedIconAnimationType.CircleFly,
				out float addedInTheMiddle, out float middleTimestamp);

			// The origin grows to twice its x scale over 0.2 s, then returns over the next 0.2 s.
			// The scale is read once, when the sequence is built.
			sequence.Insert(0f, origin.DOScale(origin.localScale.x * 2f, bounceDuration));
			sequence.Insert(bounceDuration, origin.DOScale(origin.localScale.x, bounceDuration));

			// worldPositionStays is false, so the wave is reparented next to the origin and then
			// moved onto it.
			waveImage.transform.SetParent(origin.parent, false);
			waveImage.transform.position = origin.position;

			// The wave grows to scale 12 over 0.2–0.6 s, fading in over 0.2–0.4 s and out over
			// 0.4–0.6 s.
			sequence.Insert(bounceDuration, waveImage.transform.DOScale(12f, 0.4f));

			sequence.Insert(bounceDuration, waveImage.DOFade(1f, 0.2f));
			sequence.Insert(bounceDuration + 0.2f, waveImage.DOFade(0f, 0.2f));

			// The label count runs outside the returned sequence, timed by the values the overlay
			// engine returned.
			livesCountAndTimer.AnimateLivesOverTime(awaredLivesCount, addedInTheMiddle, middleTimestamp);

			return sequence;
		}

		public virtual void HandleDismissButtonPressed()
		{
			Dismiss(Result.Cancel);
		}

		/// <summary>
		/// Returning true reports the back press as handled after dismissing with Cancel.
		/// </summary>
		protected override bool HandleBackButton()
		{
			Dismiss(Result.Cancel);
			return true;
		}
	}
}

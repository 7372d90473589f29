/*
 * Scene root of the resource bar UI. It wires the coins and lives buttons, the timed rewards, the
 * daily-challenge panel and the coffee-rush panel to injected services, and it implements
 * IResourceBarEngine for other code. Setup has two steps. OnPostConstruct wires the
 * inventory-based widgets and hides the optional panels. SetupAfterUserDataSync uses progress data
 * to set up the resource panel, the city label and the feature panels. Each count-up asks the
 * flying-icon overlay engine for a tween sequence aimed at screen positions of the bar's elements,
 * lets the matching label count up over that sequence's duration and returns a coroutine that
 * callers can yield on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using fenlevio.foundation;
using fenlevio.city;
using TMPro;
using DG.Tweening;

namespace fenlevio.application {
	public class ResourceBarRoot : SceneRoot, IResourceBarEngine {
		#region Components
		public BuyLivesButton buyLivesButton;
		public BuyCoinsButton buyCoinsButton;
		public Sprite coinsSprite;
		public Camera uiCamera;
		public ResourceBarPanel resourceBarPanel;
		public ResourceDescriptionConfig resourceDescriptions;
		public TimedRewardsListPanel timedRewardsListPanel;
		public DailyChallengePanel dailyChallengePanel;
		public CoffeeRushTimerPanel coffeeRushTimerPanel;
		public TextMeshProUGUI cityLabel;
		#endregion

		#region Framework System Engines/Services
		[Inject] protected UserDataModel _userDataModel;
		[Inject] protected CommandFactory _commandFactory;
		[Inject] protected ConfigService _configService;
		[Inject] protected IDailyChallengeItemDescriptionsConfig _dailyChallengeItemDescriptionConfig;
		[Inject] protected FeatureFlags _featureFlags;
		[Inject] protected AuxEnginesHolder _auxScenesHolder;
		[Inject] protected CitySignals _citySignals;
		[Inject] protected ITimedEventsService _timedEventsService;
		[Inject] protected IDateTimeService _dateTimeService;
		[Inject] protected ContentService _contentService;
		[Inject] protected ITimedRewardService _timedRewardService;
		[Inject] protected ITimedRewardDescriptionConfig _timedRewardDescriptionConfig;
		[Inject] protected MapUIModel _mapUIModel;
		#endregion

		public override void OnPostConstruct()
		{
			var livesConfig = _configService.GetConfig<LivesConfig>();

			buyCoinsButton.coinsLabel.SetupWithUserInventory(_userDataModel.GetInventory());
			buyCoinsButton.buyButtonPressedSignal.AddListener(HandleBuyCoinsButtonPressed);

			buyLivesButton.SetupWithUserInventory(_userDataModel.GetInventory(), livesConfig, 
				_timedEventsService, _dateTimeService, true);
			buyLivesButton.buyButtonPressed.AddListener(HandleBuyLivesButtonPressed);

			// The camera's draw order comes from this scene root through the helper rather than a
			// fixed value.
			uiCamera.depth = UICameraDepthHelper.GetUICameraDepthViaSceneRoot(this);

			timedRewardsListPanel.Setup(_timedRewardService, _timedRewardDescriptionConfig, _commandFactory, uiCamera);
			
			// Both panels stay hidden until SetupAfterUserDataSync decides from feature flags and
			// progress whether to show them.
			coffeeRushTimerPanel.gameObject.SetActive(false);
			dailyChallengePanel.gameObject.SetActive(false);
		}

		/// <summary>
		/// Reads user progress, so it belongs after the user data sync rather than in
		/// OnPostConstruct.
		/// </summary>
		public void SetupAfterUserDataSync()
		{
			SetupDailyChallengePanel();
			SetupCoffeeRushTimerPanel();

			resourceBarPanel.SetupWithCityProgress(_userDataModel.GetProgress().GetCurrentCityProgress(), resourceDescriptions);
			var cityConfig = _contentService.GetCurrentCityContent().GetWorldCityConfig();
			cityLabel.text = L.Format(cityConfig.cityLocaKey);
		}

		public void SetupCoffeeRushTimerPanel()
		{
			var userProgress = _userDataModel.GetProgress();
			var coffeeRush = userProgress.GetCoffeeRushProgress();
			// The panel is shown only when the feature flag is on and progress holds a coffee
			// rush; otherwise it keeps the hidden state from OnPostConstruct.
			if(_featureFlags.coffeeRush && CoffeeRushQueries.HasCoffeeRush(coffeeRush)) {
				coffeeRushTimerPanel.Setup(coffeeRush, _dateTimeService);
				coffeeRushTimerPanel.timeIsUpSignal.AddListener(HandleCoffeeRushTimeIsUp);
				coffeeRushTimerPanel.showCoffeeRushInfoSignal.AddListener(HandleShowCoffeeRushInfo);
				coffeeRushTimerPanel.gameObject.SetActive(true);
			}
		}

		void HandleShowCoffeeRushInfo()
		{
			_commandFactory.Get<ShowCoffeeRushProgressDialogCommand>().ExecuteAsync();
		}

		/// <summary>
		/// Hides the panel once its timer reports that time is up.
		/// </summary>
		void HandleCoffeeRushTimeIsUp()
		{
			coffeeRushTimerPanel.gameObject.SetActive(false);
		}

		void SetupDailyChallengePanel()
		{
			// The listeners are added whether or not the panel is shown; UpdateDailyChallengeTimer
			// ignores ticks while the panel is inactive.
			dailyChallengePanel.detailsButtonPressedSignal.AddListener(HandleDailyChallengeButtonPressed);
			_citySignals.dailyChallengeSignals.timeUpDailyChallenge.AddListener(DailyChallengeTimeIsUp);
			_citySignals.dailyChallengeSignals.tickDailyChallenge.AddListener(UpdateDailyChallengeTimer);

			// All three must hold: the map UI is not in use, the feature flag is on, and the
			// feature is unlocked in progress.
			if(!_mapUIModel.IsUsingMapUI 
			   && _featureFlags.dailyChallenge 
			   && _userDataModel.GetProgress().IsFeatureUnlocked(UnlockableFeatures.DAILY_CHALLENGE)) {
				
				dailyChallengePanel.Setup(_userDataModel.GetInventory().GetDailyChallengeInventory(),
					_configService.GetConfig<DailyChallengeConfig>(), 
					_dailyChallengeItemDescriptionConfig, 
					_dateTimeService, 
					_featureFlags, 
					uiCamera);
			}
			else {
				dailyChallengePanel.gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// Unhooks this object's handlers from the injected city signals so they no longer call
		/// into a destroyed object.
		/// </summary>
		void OnDestroy()
		{
			_citySignals.dailyChallengeSignals.timeUpDailyChallenge.RemoveListener(DailyChallengeTimeIsUp);
			_citySignals.dailyChallengeSignals.tickDailyChallenge.RemoveListener(UpdateDailyChallengeTimer);
		}

		#region IResourceBarEngine

		public Camera GetCamera()
		{
			return uiCamera;
		}

		public ResourceBarPanel GetResourceBarPanel()
		{
			return resourceBarPanel;
		}

		public DailyChallengePanel GetDailyChallengePanel()
		{
			return dailyChallengePanel;
		}

		/// <summary>
		/// Stops every amount label in the bar from following live values until
		/// UnfreezeDisplayAmountLabels.
		/// </summary>
		public void FreezeDisplayAmountLabels()
		{
			buyLivesButton.livesInfo.FreezeDisplayLabel();
			buyCoinsButton.coinsLabel.FreezeDisplayLabel();
			resourceBarPanel.FreezeDisplayLabels();
			timedRewardsListPanel.FreezeDisplayLabels();
		}

		public void UnfreezeDisplayAmountLabels()
		{
			buyLivesButton.livesInfo.UnfreezeDisplayLabel();
			buyCoinsButton.coinsLabel.UnfreezeDisplayLabel();
			resourceBarPanel.UnfreezeDisplayLabels();
			timedRewardsListPanel.UnfreezeDisplayLabels();
		}

		/// <summary>
		/// Freezes and then unfreezes right away so each label re-reads its values; during a
		/// resource count-up the resource panel stays frozen until the count-up ends.
		/// </summary>
		public void ForceRefreshDisplayAmountLabels()
		{
			FreezeDisplayAmountLabels();
			UnfreezeDisplayAmountLabels();
		}

		/// <summary>
		/// Repeats the visibility check from SetupDailyChallengePanel without adding listeners
		/// again, so it can be called whenever the conditions change.
		/// </summary>
		public void RefreshDailyChallengePanel()
		{
			if(!_mapUIModel.IsUsingMapUI 
			   && _featureFlags.dailyChallenge
			   && _userDataModel.GetProgress().IsFeatureUnlocked(UnlockableFeatures.DAILY_CHALLENGE)) {

				dailyChallengePanel.Setup(_userDataModel.GetInventory().GetDailyChallengeInventory(),
					_configService.GetConfig<DailyChallengeConfig>(),
					_dailyChallengeItemDescriptionConfig,
					_dateTimeService,
					_featureFlags,
					uiCamera);
			}
			else {
				dailyChallengePanel.gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// The destinations are the screen positions of every resource element; the resource panel
		/// counts its labels up over the returned sequence.
		/// </summary>
		public Coroutine CountUpResources(ResourceCollection collection, Vector2 origin)
		{
			var destinations = resourceBarPanel.GetResourceTypeToScreenPosition();
			var animationSequence = _auxScenesHolder.flyingIconOverlayEngine.AnimateResourcesSequence(collection, origin, destinations, true, false);
			return resourceBarPanel.CountUpResources(collection, origin, animationSequence);
		}

		/// <summary>
		/// Matches CountUpResources except that the last flag passed to AnimateResourcesSequence is
		/// true.
		/// </summary>
		public Coroutine CountUpFactoryResources(ResourceCollection collection, Vector2 origin)
		{
			var destinations = resourceBarPanel.GetResourceTypeToScreenPosition();
			var animationSequence = _auxScenesHolder.flyingIconOverlayEngine.AnimateResourcesSequence(collection, origin, destinations, true, true);
			return resourceBarPanel.CountUpResources(collection, origin, animationSequence);
		}

		/// <summary>
		/// Returns null when the item was not found or the map UI is in use; yielding null in a
		/// coroutine waits only one frame.
		/// </summary>
		public Coroutine CountUpDailyChallengeItem(GameplayResultsParameters.DailyChallengeItem dailyChallengeItem, Vector2 origin)
		{
			if(dailyChallengeItem.wasItemFound && !_mapUIModel.IsUsingMapUI) {
				return _auxScenesHolder.flyingIconOverlayEngine.AnimateDailyChallengeItem(dailyChallengeItem, origin, dailyChallengePanel.GetItemLocation());
			}
			return null;
		}

		public Coroutine CountUpCoins(int amount, Vector2 origin)
		{
			return StartCoroutine(CountUpCoinsRoutine(amount, origin));
		}

		IEnumerator CountUpCoinsRoutine(int amount, Vector2 origin)
		{
			// The destination is the coin label's position converted to a screen point through the
			// UI camera.
			var toPosition = uiCamera.WorldToScreenPoint(buyCoinsButton.coinsLabel.transform.position);
			var sequence = _auxScenesHolder.flyingIconOverlayEngine.AnimateCurveFlyingIconsSequence(amount, origin, toPosition, coinsSprite, true, false);
			// The label gets the sequence's duration, so its count finishes when the flight does.
			buyCoinsButton.coinsLabel.CountUpCoins(amount, sequence.Duration());
			yield return sequence.WaitForCompletion();
		}

		public Coroutine CountUpBoosts(List<Boost> boosts, Vector2 origin)
		{
			return StartCoroutine(CountUpBoostsRoutine(boosts, origin));
		}

		IEnumerator CountUpBoostsRoutine(List<Boost> boosts, Vector2 origin)
		{
			// Waits on whatever the overlay engine returns for the boosts.
			yield return _auxScenesHolder.flyingIconOverlayEngine.AnimateBoostsSequence(boosts, origin, true);
		}

		public Coroutine CountUpCoinsResourcesAndDailyChallengeItem(int coinAmount, ResourceCollection resourceCollection, 
			GameplayResultsParameters.DailyChallengeItem dailyChallengeItem, Vector2 origin)
		{
			return StartCoroutine(CountUpCoinsResourcesAndDailyChallengeItemRoutine(coinAmount, resourceCollection, dailyChallengeItem, origin));
		}

		IEnumerator CountUpCoinsResourcesAndDailyChallengeItemRoutine(int coinAmount, ResourceCollection resourceCollection, 
			GameplayResultsParameters.DailyChallengeItem dailyChallengeItem, Vector2 origin)
		{
			
			// All three start before any is yielded, so they run at the same time and the total
			// wait is as long as the slowest one.
			var coinsRoutine = CountUpCoins(coinAmount, origin);
			var resourceRoutine = CountUpResources(resourceCollection, origin);
			var dailyChallengeRoutine = CountUpDailyChallengeItem(dailyChallengeItem, origin);

			yield return coinsRoutine;
			yield return resourceRoutine;
			yield return dailyChallengeRoutine;
		}

		#endregion IResourceBarEngine

		void HandleBuyCoinsButtonPressed()
		{
			// A default TierPath is used because the resource bar belongs to no city tier.
			var cityTierPath = default(TierPath);
			var trackData = new HardCurrencyFlowTrackingData("shop", "resource_bar", false, cityTierPath);
			var paymentFlowTrackingData = new PaymentFlowTrackingData(trackData, false);
			_commandFactory.Get<ShowCoinsShopCommand>().ExecuteAsync(paymentFlowTrackingData, false);
		}

		void HandleBuyLivesButtonPressed()
		{
			var place = "resource_bar";
			var cityTierPath = default(TierPath);
			_commandFactory.Get<ShowLivesShopCommand>().ExecuteAsync(false, place, cityTierPath);
		}

		void HandleDailyChallengeButtonPressed()
		{
			_commandFactory.Get<TrackDailyChallengeCommand>().Execute();
			_commandFactory.Get<ShowDailyChallengeProgressCommand>().ExecuteAsync();
		}

		void UpdateDailyChallengeTimer(TimeSpan timeRemaining)
		{
			// Ticks keep coming while the panel is hidden, so they are ignored then.
			if(dailyChallengePanel.gameObject.activeInHierarchy) {
				dailyChallengePanel.UpdateTimer(timeRemaining);
			}
		}

		/// <summary>
		/// The uuid is not used; any expiry hides the panel.
		/// </summary>
		void DailyChallengeTimeIsUp(string uuid)
		{
			dailyChallengePanel.gameObject.SetActive(false);
		}
	}
}

/*
 * Trader dialog. It shows what a trader node asks for (resources, plus coins if any) and what it
 * gives (resources, boosts, plus coins if any), then either runs the deal or sends the player to
 * the missing resources. UpdateDisplay derives everything from the node config and current
 * holdings, and runs again after each trade attempt. Hard currency funnel tracking is set up once,
 * only for traders that ask for coins, and the same tracking data goes to the deal command.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.foundation;
using fenlevio.application;
using fenlevio.city.config;

namespace fenlevio.city
{
	public class TraderDialogRoot : BaseBuildDialogRoot
	{
		[Inject]
		protected CommandFactory _commandFactory;

		[Inject]
		protected CityModel _cityModel;

		[Inject]
		protected IResourceDescriptionConfig _resourceDescriptions;

		[Inject]
		protected ICoinsShopDescriptionsConfig _coinsShopDescriptionsConfig;

		[Inject]
		protected IBoostDescriptionConfig _boostDescriptionConfig;

		[Inject]
		protected UserDataModel _userDataModel;


		public Button closeButton;
		public Button tradeButton;
		public Button showMeButton;
		public ResourceListPanel requestResourceList;
		public ResourceListPanel rewardsResourceList;

		private NodePath _nodePath;
		/// <summary>
		/// Resource types the player lacks for the request. Refreshed by each UpdateDisplay and
		/// used for the show-me result.
		/// </summary>
		private ReadOnlyCollection<Resource.Type> _missingResourceTypes;
		private HardCurrencyFlowTrackingData _hardCurrencyFlowTrackingData;

		public override void OnPostConstruct()
		{
			closeButton.AddClickListener(HandleCloseButtonClicked);
			tradeButton.AddClickListener(HandleTradeButtonClicked);
			showMeButton.AddClickListener(HandleShowMeButtonClicked);
		}

		public override void Configure(NodePath nodePath)
		{
			_nodePath = nodePath;
			UpdateDisplay();
		}

		private void UpdateDisplay()
		{
			TraderNodeConfig traderNodeConfig = _cityModel.GetCityConfig().GetTraderNodeConfig(_nodePath);
			ResourceCollection requestResources = traderNodeConfig.GetResourceRequest();
			int coinsRequest = traderNodeConfig.coinsRequest;
			ResourceCollection rewardResources = traderNodeConfig.GetResourceReward();
			int coinsReward = traderNodeConfig.coinsReward;

			List<Boost> boostRewards = traderNodeConfig.boostRewards;

			IResourceCollectionReadonly currentResources = _cityModel.GetResources();

			// Whether trade or show-me is offered depends only on resources. The coin check below
			// only marks the coin entry as unaffordable.
			bool areRequestedResourcesAvailable = currentResources.ContainsResourceCollection(requestResources);
			IResourceCollectionReadonly missingResources = currentResources.GetMissingResources(requestResources);
			_missingResourceTypes = missingResources.GetTypeList();

			bool canAfford = _userDataModel.GetInventory().GetCoins() >= coinsRequest;

			requestResourceList.UpdateWithResources(requestResources, _resourceDescriptions, false, _missingResourceTypes);
			if (coinsRequest > 0)
			{
				// Coins are placed in front of the request list and flagged when the inventory
				// holds fewer coins than requested.
				requestResourceList.PrependCoins(coinsRequest, _coinsShopDescriptionsConfig, !canAfford);

				// The null check makes the Show step fire only on the first display, not again
				// when UpdateDisplay reruns after a trade.
				if (_hardCurrencyFlowTrackingData == null)
				{
					_hardCurrencyFlowTrackingData = new HardCurrencyFlowTrackingData("trader_request", "city_map", false, new TierPath(_nodePath, 0));
					_hardCurrencyFlowTrackingData.ProductSelected("trader_request", 1, coinsRequest);
					_commandFactory.Get<TrackHardCurrencyFunnelCommand>().Execute(_hardCurrencyFlowTrackingData, HardCurrencyFunnelStep.Show);
				}
			}

			rewardsResourceList.UpdateWithResources(rewardResources, _resourceDescriptions);
			rewardsResourceList.UpdateWithBoosts(boostRewards, _boostDescriptionConfig);

			if (coinsReward > 0)
			{
				rewardsResourceList.PrependCoins(coinsReward, _coinsShopDescriptionsConfig);
			}

			// The two buttons are mutually exclusive. If all requested resources are present,
			// trade shows; otherwise show-me shows.
			tradeButton.gameObject.SetActive(areRequestedResourcesAvailable);
			showMeButton.gameObject.SetActive(!areRequestedResourcesAvailable);
		}

		private void HandleTradeButtonClicked()
		{
			StartCoroutine(TradeRoutine());
		}

		private IEnumerator TradeRoutine()
		{
			// Tracking data exists only for coin-requesting traders, so this funnel step is
			// skipped otherwise. The command still receives the possibly null data.
			if (_hardCurrencyFlowTrackingData != null)
			{
				_commandFactory.Get<TrackHardCurrencyFunnelCommand>().Execute(_hardCurrencyFlowTrackingData, HardCurrencyFunnelStep.ChooseProduct);
			}

			ProcessTraderDealCommand command = _commandFactory.Get<ProcessTraderDealCommand>();
			command.Configure(_hardCurrencyFlowTrackingData);
			yield return command.ExecuteAsync(_nodePath);
			// Redraws with the new holdings whether or not the deal succeeded, before deciding
			// whether to dismiss.
			UpdateDisplay();

			if (command.WasSuccessful)
			{

				_commandFactory.Get<PlaySoundCommand>().Execute(Sounds.City.TRADER_SUCCESFULL_TRADE);
				_commandFactory.Get<PlaySoundCommand>().Execute(Sounds.UI.PURCHASE_SUCCESFULL);
				Dismiss(BuildResult.Built(command.netCoins, command.netResources, command.boosts));
			}
		}

		private void HandleShowMeButtonClicked()
		{
			Dismiss(BuildResult.ShowMeMissingResources(_missingResourceTypes));
		}
	}
}

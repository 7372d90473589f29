/*
 * Runs a city transaction as a coroutine and, if it succeeds, reports to tracking the net change
 * in coins, city resources and boosts that it caused. Subclasses name the transaction and supply
 * its steps. Callers start it through ExecuteAsync, which runs the subclass coroutine between a
 * before and an after snapshot of the player's coins and the city's resources.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using fenlevio.application;
using fenlevio.foundation;


namespace fenlevio.city
{
	public abstract class BaseCityTransactionAsyncCommand : BaseAsyncCommand
	{
		[Inject]
		protected ITrackingService _trackingService;

		[Inject]
		protected CityModel _cityModel;

		[Inject]
		protected UserDataModel _userDataModel;

		/// <summary>
		/// Set true at the start of each run; a subclass can set it false during its transaction to
		/// skip the net calculation and tracking.
		/// </summary>
		public bool WasSuccessful { get; protected set; }
		public int netCoins;
		/// <summary>
		/// Subtracted from the coin change so that purchased coins are not counted as a net gain
		/// from the transaction.
		/// </summary>
		public int coinsBought;
		public ResourceCollection netResources;
		public List<Boost> boosts = new List<Boost>();
		protected Dictionary<string, object> _trackingData = new Dictionary<string, object>(StringComparer.Ordinal);


		protected BaseCityTransactionAsyncCommand()
		{
		}
		
		protected abstract string GetTransactionNameForTracking();
		protected abstract IEnumerator ExecuteTransactionAsync(NodePath nodePath);


		public Coroutine ExecuteAsync(NodePath nodePath)
		{
			WasSuccessful = true; // start off assuming success
			return StartCoroutine(Run(nodePath));
		}

		private IEnumerator Run(NodePath nodePath)
		{
			string transactionName = GetTransactionNameForTracking();
			SBDebug.AddBreadcrumb("City " + transactionName + " " + nodePath.ToString());

			int coinsBefore = _userDataModel.GetInventory().GetCoins();
			IResourceCollectionReadonly resourcesBefore = _cityModel.GetResources();

			AddTrackingParametersBeforeTransaction(nodePath);
			yield return StartCoroutine(ExecuteTransactionAsync(nodePath));

			if (WasSuccessful)
			{
				// track ending state, and calculate the net coins and resources for tracking
				int coinsAfter = _userDataModel.GetInventory().GetCoins();
				IResourceCollectionReadonly resourcesAfter = _cityModel.GetResources();

				// For example, 100 coins before, 150 after and 80 bought gives a net of -30.
				netCoins = (coinsAfter - coinsBefore) - coinsBought;
				netResources = new ResourceCollection(resourcesAfter);
				netResources.SubtractCollection(resourcesBefore);

				_trackingData["loc"] = nodePath.ToString();
				_trackingData["ta"] = transactionName;
				_trackingData["bldg_id"] = _cityModel.GetBuildingTrackingIdentifier(nodePath);
				TrackingService.AddNetCoinsToParameters(netCoins, _trackingData);
				TrackingService.AddNetResourcesToParameters(netResources, _trackingData);
				TrackingService.AddNetBoostsToParameters(boosts, _trackingData);

				_trackingService.TrackCityTransaction(_trackingData);
			}
		}

		/// <summary>
		/// Hook that runs before the transaction starts, letting a subclass add entries to
		/// _trackingData.
		/// </summary>
		protected virtual void AddTrackingParametersBeforeTransaction(NodePath nodePath)
		{
		}
	}
}

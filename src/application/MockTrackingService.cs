/*
 * Implements the tracking service interface with members that record and send nothing: every
 * Track, Set and lifecycle method has an empty body and ignores its arguments. Queries return
 * fixed neutral values, so callers get empty identifiers, a zero player age and false for
 * readiness and V2 checks. No fields are kept, so calls may come in any order and repeated calls
 * always give the same results.
 */
using System;
using System.Collections.Generic;
using fenlevio.city;

namespace fenlevio.application
{
	public class MockTrackingService : ITrackingService, IInjectable
	{
		public MockTrackingService()
		{
		}

		/// <summary>
		/// Returns String.Empty rather than null, so callers that concatenate or compare the id get
		/// an empty string; GetAdId and GetDeviceId do the same.
		/// </summary>
		public string GetTrackingId()
		{
			return String.Empty;
		}
		public string GetAdId()
		{
			return String.Empty;
		}
		public string GetDeviceId()
		{
			return String.Empty;
		}

		public void SetAbTests(string abTests){}
		public void SetBatchSize(int batchSize){}

		public void SetFacebookUserId (string userId){}
		public void SetSBSUserId (string userId){}

		public void SetGDPRAdConsent (bool hasGivenGDPRAdConsent){}
		
		/// <summary>
		/// The provider is ignored, so IsApplicationReady stays false even after this is called.
		/// </summary>
		public void OnApplicationIsReady(ParameterProvider provider){}

		public string GetCurrentRoundId()
		{
			return string.Empty;
		}

		/// <summary>
		/// new TimeSpan() equals TimeSpan.Zero, so any age check sees no elapsed time.
		/// </summary>
		public TimeSpan GetPlayerAge()
		{
			return new TimeSpan();
		}

		/// <summary>
		/// The dictionary is left unchanged; no round parameters are added.
		/// </summary>
		public void AddParametersToRoundTracker(Dictionary<string, object> dict)
		{

		}

		public bool IsApplicationReady()
		{
			return false;
		}

		/// <summary>
		/// Always false; nothing in this class changes it.
		/// </summary>
		public bool IsV2Enabled()
		{
			return false;
		}
		
		/// <summary>
		/// Nothing to clear, since the class holds no fields.
		/// </summary>
		public void Reset()
		{
			
		}

		/// <summary>
		/// A null dictionary is accepted and ignored like any other value.
		/// </summary>
		public void TrackEvent (string eventType, Dictionary<string, object> dict = null){}
		public void TrackStartOfRound(TierPath tierPath, string levelName, Dictionary<string, object> data = null)
		{
			
		}
		
		public void TrackEndOfRound(TierPath tierPath, string levelName,  int score, TrackingRoundOutcome outcome, Dictionary<string, object> data = null)
		{
			
		}
		
		public void TrackUseBoost(Dictionary<string, object> dict){}
		public void TrackHardCurrencySpent(HardCurrencyFlowTrackingData tracking){}
		public void TrackCityTransaction(Dictionary<string, object> data){}
		public void TrackPerformance(PerformanceTrackerResult result){}

		public void OnBootstrapFinished ()
		{
		}

		/// <summary>
		/// All five payment arguments are discarded; no funnel step is recorded.
		/// </summary>
		public void TrackPaymentFunnel ( PaymentFlowTrackingData trackingData, string step, string transactionId, string message, string productId )
		{
		}

		public void TrackHardCurrencyFunnel(Dictionary<string, object> data){}

		public void TrackFunnel(FunnelStep step)
		{

		}
		
		public void TrackRatingFunnel (string step, int stepIndex)
		{
		}

		public void TrackDailyChallenge(Dictionary<string, object> data)
		{

		}
		public void TrackShowMeButton(ShowMeButtonFlowTrackingData data)
		{

		}
		/// <summary>
		/// Adds nothing to the given dictionary.
		/// </summary>
		public void AddAllParametersToExternalTrackingCall(Dictionary<string, object> data)
		{

		}

		public void TrackVideoAd(Dictionary<string, object> data)
		{

		}
		public void TrackFacebook(Dictionary<string, object> data)
		{

		}
		public void TrackFacebookDetails(Dictionary<string, object> data)
		{

		}
		public void TrackFacebookAppRequest(Dictionary<string, object> data)
		{

		}
		public void TrackFacebookAppRequestHandled(Dictionary<string, object> data)
		{

		}
		public void TrackAdWheelSpin(Dictionary<string, object> data)
		{

		}
		public void TrackCoinWheelSpin(Dictionary<string, object> data)
		{

		}
		public void TrackIngameWheelSpin(Dictionary<string, object> data)
		{

		}
		public void TrackGameplayResultAdWheelSpin(Dictionary<string, object> data)
		{

		}
		public void TrackMonumentChurnPrediction(Dictionary<string, object> data)
		{

		}
		public void TrackMissions(Dictionary<string, object> data)
		{

		}
		public void TrackCDNStatistics(Dictionary<string, object> data)
		{

		}

		public void TrackCustomization(Dictionary<string, object> data)
		{
		}

		public void TrackTimedEvent(Dictionary<string, object> data)
		{
		}

		public void TrackNativeCrosslinkEvent(Dictionary<string, object> data)
		{

		}

		public void TrackLoadingScreenInfo(Dictionary<string, object> data)
		{
		}
		
		public void TrackIncome (string currency, int quantity, int usedMultiplier, string source, string transaction_id)
		{
		}

		public void TrackPlayButton(string behaviour)
		{
		}

		public void TrackDailyBonus(Dictionary<string, object> data)
		{
		}

		public void TrackPiggyBank(Dictionary<string, object> data)
		{
		}
		public void TrackCoffeeRush(Dictionary<string, object> data)
		{
		}
		public void TrackQuest(Dictionary<string, object> data)
		{
		}
		
		public void TrackCollection(Dictionary<string, object> data)
		{

		}

		/// <summary>
		/// The popup action and version are dropped; nothing is stored or sent.
		/// </summary>
		public void TrackGDPRPopup (string action, long version)
		{
		}
	}
}

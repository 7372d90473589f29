/*
 * Declares the contract for a tracking service that the rest of the application reaches through
 * injection. Members fall into four groups: identifier getters and setters that carry ids, A/B
 * tests, batch size and GDPR ad consent; readiness and reset calls; enriched calls that take typed
 * round, tier, boost, currency or performance data; and raw calls that mostly pass a string-keyed
 * dictionary. The interface fixes only signatures, so call order and event contents depend on each
 * implementation.
 */
using System;
using System.Collections.Generic;

using fenlevio.city;




namespace fenlevio.application
{
    /// <summary>
    /// Because the interface extends IInjectable, an implementer must satisfy that contract as well
    /// as every member here.
    /// </summary>
    public interface ITrackingService : IInjectable
    {
        #region FSM

        string GetTrackingId();
        string GetAdId();
        string GetDeviceId();
        /// <summary>
        /// The A/B test assignment arrives as one string, so any splitting into separate tests is
        /// up to the implementation.
        /// </summary>
        void SetAbTests(string abTests);
        void SetBatchSize(int batchSize);
        void SetFacebookUserId(string userId);
        void SetSBSUserId(string userId);
        void SetGDPRAdConsent(bool hasGivenGDPRAdConsent);

        /// <summary>
        /// This is the only member that receives a ParameterProvider, so any data from that
        /// provider reaches the service through this call.
        /// </summary>
        void OnApplicationIsReady(ParameterProvider provider);

        string GetCurrentRoundId();

        /// <summary>
        /// Returns the age of the player account since start of account (first app run).
        /// </summary>
        TimeSpan GetPlayerAge();

        void AddParametersToRoundTracker(Dictionary<string, object> dict);

        #endregion

        bool IsApplicationReady();
        bool IsV2Enabled();

        void Reset();

        #region ENRICHED TRACKING

        /// <summary>
        /// The dictionary defaults to null, so callers can send an event type with no extra
        /// parameters, and implementations must accept a null argument.
        /// </summary>
        void TrackEvent(string eventType, Dictionary<string, object> dict = null);

        /// <summary>
        /// The optional data argument defaults to null, so a round start needs only a tier path and
        /// a level name.
        /// </summary>
        void TrackStartOfRound(TierPath tierPath, string levelName, Dictionary<string, object> data = null);

        /// <summary>
        /// A round end adds an integer score and a TrackingRoundOutcome to the start-of-round
        /// arguments, and its extra data also defaults to null.
        /// </summary>
        void TrackEndOfRound(TierPath tierPath, string levelName, int score, TrackingRoundOutcome outcome, Dictionary<string, object> data = null);

        void TrackUseBoost(Dictionary<string, object> dict);
        void TrackHardCurrencySpent(HardCurrencyFlowTrackingData tracking);

        void TrackCityTransaction(Dictionary<string, object> data);
        void TrackPerformance(PerformanceTrackerResult result);
        void OnBootstrapFinished();

        #endregion

        #region RAW TRACKING

        /// <summary>
        /// The payment step, transaction id, message and product id are separate string arguments
        /// next to the flow data object, so callers must pass each one explicitly.
        /// </summary>
        void TrackPaymentFunnel(PaymentFlowTrackingData trackingData, string step, string transactionId, string message, string productId);
        void TrackHardCurrencyFunnel(Dictionary<string, object> data);

        void TrackFunnel(FunnelStep step);
        void TrackRatingFunnel(string step, int stepIndex);
        void TrackDailyChallenge(Dictionary<string, object> data);
        void TrackShowMeButton(ShowMeButtonFlowTrackingData data);
        /// <summary>
        /// Unlike most raw calls, the name says parameters are added to the given dictionary, so
        /// callers pass a dictionary they expect to receive extra entries.
        /// </summary>
        void AddAllParametersToExternalTrackingCall(Dictionary<string, object> data);

        void TrackVideoAd(Dictionary<string, object> data);

        void TrackFacebook(Dictionary<string, object> data);

        void TrackFacebookDetails(Dictionary<string, object> data);

        void TrackFacebookAppRequest(Dictionary<string, object> data);

        void TrackFacebookAppRequestHandled(Dictionary<string, object> data);

        void TrackAdWheelSpin(Dictionary<string, object> data);

        void TrackCoinWheelSpin(Dictionary<string, object> data);

        void TrackIngameWheelSpin(Dictionary<string, object> data);

        void TrackGameplayResultAdWheelSpin(Dictionary<string, object> data);

        void TrackMonumentChurnPrediction(Dictionary<string, object> data);

        void TrackMissions(Dictionary<string, object> data);

        void TrackCDNStatistics(Dictionary<string, object> data);

        void TrackCustomization(Dictionary<string, object> data);

        void TrackTimedEvent(Dictionary<string, object> data);
        void TrackNativeCrosslinkEvent(Dictionary<string, object> data);

        void TrackLoadingScreenInfo(Dictionary<string, object> data);
        /// <summary>
        /// Income takes typed arguments instead of a dictionary: the quantity and the multiplier
        /// are separate integers, and the currency, source and transaction id are strings.
        /// </summary>
        void TrackIncome(string currency, int quantity, int usedMultiplier, string source, string transaction_id);
        void TrackPlayButton(string behaviour);
        void TrackDailyBonus(Dictionary<string, object> data);
        void TrackPiggyBank(Dictionary<string, object> data);
        void TrackCoffeeRush(Dictionary<string, object> data);
        void TrackQuest(Dictionary<string, object> data);
        void TrackCollection(Dictionary<string, object> data);
        /// <summary>
        /// The popup version is a long, not the int used for other counts in this interface.
        /// </summary>
        void TrackGDPRPopup(string action, long version);
       
		#endregion
    }
}

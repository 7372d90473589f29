/*
 * Builds analytics events as flat key=value lines and writes them to the Unity log in batches.
 * Each Track method fills a dictionary and passes it to Send. Send copies it, stamps the call name
 * and UTC time, adds the shared identifiers once OnApplicationIsReady has supplied a
 * ParameterProvider, and queues the formatted line. The queue is written out when it reaches the
 * batch size, and all at once when the application becomes ready. TrackStartOfRound and
 * TrackEndOfRound share a round id and extra round parameters. Reset drops the queue, the provider
 * and the round, and starts a new session.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using fenlevio.city;
using fenlevio.gameplay;

namespace fenlevio.application
{
	/// <summary>
	/// The game's analytics. Every event carries the player's tracking id, session, round and the
	/// application parameters (once the application is ready), and goes to the tracking log
	/// (Debug.Log with the "tracking" prefix); the tracking host is a placeholder, so nothing
	/// leaves the device. The tracking id and the first launch time are kept in PlayerPrefs.
	/// </summary>
	public class TrackingService : MonoBehaviour, ITrackingService, Alsanor.Services.TrackingV2.ITrackingService
	{
		private const string TRACKING_ID_KEY = "TRACKING_SERVICE_TRACKING_ID";
		private const string FIRST_LAUNCH_KEY = "TRACKING_SERVICE_FIRST_LAUNCH";
		private const string DEVICE_ID_KEY = "TRACKING_SERVICE_DEVICE_ID";

		private ParameterProvider _parameterProvider;
		private bool _isApplicationReady;
		private string _abTests = string.Empty;
		/// <summary>
		/// At least 1; with 1, each event is written as soon as it is sent once the application is
		/// ready.
		/// </summary>
		private int _batchSize = 1;
		private string _facebookUserId = string.Empty;
		private string _sbsUserId = string.Empty;
		private bool _hasGivenGDPRAdConsent;
		/// <summary>
		/// New for each instance and on each Reset, and never stored, so each run gets its own
		/// session id.
		/// </summary>
		private string _sessionId = Guid.NewGuid().ToString();
		/// <summary>
		/// Empty outside a round; TrackStartOfRound sets it and TrackEndOfRound clears it after
		/// sending.
		/// </summary>
		private string _currentRoundId = string.Empty;
		private readonly Dictionary<string, object> _roundParameters = new Dictionary<string, object>(StringComparer.Ordinal);
		/// <summary>
		/// Holds already formatted lines that wait for readiness or for the batch to fill.
		/// </summary>
		private readonly List<string> _pendingEvents = new List<string>();

		public string GetTrackingId()
		{
			return GetOrCreateId(TRACKING_ID_KEY);
		}

		public string GetAdId()
		{
			// Without consent the ad id is empty; with consent it is the same stored value as the
			// device id.
			return _hasGivenGDPRAdConsent ? GetOrCreateId(DEVICE_ID_KEY) : string.Empty;
		}

		public string GetDeviceId()
		{
			return GetOrCreateId(DEVICE_ID_KEY);
		}

		public void SetAbTests(string abTests)
		{
			_abTests = abTests ?? string.Empty;
		}

		public void SetBatchSize(int batchSize)
		{
			// Zero or negative sizes become 1.
			_batchSize = Mathf.Max(1, batchSize);
		}

		public void SetFacebookUserId(string userId)
		{
			_facebookUserId = userId ?? string.Empty;
		}

		public void SetSBSUserId(string userId)
		{
			_sbsUserId = userId ?? string.Empty;
		}

		public void SetGDPRAdConsent(bool hasGivenGDPRAdConsent)
		{
			_hasGivenGDPRAdConsent = hasGivenGDPRAdConsent;
		}

		public void OnApplicationIsReady(ParameterProvider provider)
		{
			_parameterProvider = provider;
			_isApplicationReady = true;
			// Writes out every event queued so far, whatever the batch size.
			Flush();
		}

		public string GetCurrentRoundId()
		{
			return _currentRoundId;
		}

		/// <summary>
		/// Time since the first launch on this device.
		/// </summary>
		public TimeSpan GetPlayerAge()
		{
			string stored = PlayerPrefs.GetString(FIRST_LAUNCH_KEY, string.Empty);
			long ticks;
			// A missing or unreadable value counts as a first launch: the current time is stored
			// and the age is about zero.
			if (!long.TryParse(stored, out ticks))
			{
				ticks = DateTime.UtcNow.Ticks;
				PlayerPrefs.SetString(FIRST_LAUNCH_KEY, ticks.ToString());
				PlayerPrefs.Save();
			}
			TimeSpan age = DateTime.UtcNow - new DateTime(ticks, DateTimeKind.Utc);
			// Clamped at zero when the stored time lies ahead of the clock, for example after the
			// device clock was set back.
			return age < TimeSpan.Zero ? TimeSpan.Zero : age;
		}

		public void AddParametersToRoundTracker(Dictionary<string, object> dict)
		{
			foreach (KeyValuePair<string, object> pair in dict)
			{
				// Later values overwrite earlier ones under the same key; the set is cleared at
				// the start and at the end of each round.
				_roundParameters[pair.Key] = pair.Value;
			}
		}

		public bool IsApplicationReady()
		{
			return _isApplicationReady;
		}

		public bool IsV2Enabled()
		{
			// False before OnApplicationIsReady and after Reset, since in both cases the provider
			// is null.
			return _parameterProvider != null && _parameterProvider.IsV2;
		}

		public void Reset()
		{
			_isApplicationReady = false;
			_parameterProvider = null;
			_currentRoundId = string.Empty;
			_roundParameters.Clear();
			// Queued events are dropped, not written, and later events queue until
			// OnApplicationIsReady is called again.
			_pendingEvents.Clear();
			_sessionId = Guid.NewGuid().ToString();
		}

		public void TrackEvent(string eventType, Dictionary<string, object> dict = null)
		{
			Send(eventType, dict);
		}

		public void TrackStartOfRound(TierPath tierPath, string levelName, Dictionary<string, object> data = null)
		{
			// The new round id is set before Send so that the sor event already carries it when
			// the application is ready. Parameters left over from an earlier round are dropped.
			_currentRoundId = Guid.NewGuid().ToString();
			_roundParameters.Clear();
			Dictionary<string, object> call = Copy(data);
			// These keys overwrite any lvl or lvl_name in the caller's data. The caller's
			// dictionary itself stays unchanged, because Copy made a new one.
			call["lvl"] = tierPath.ToFormattedId();
			call["lvl_name"] = levelName;
			Send("sor", call);
		}

		public void TrackEndOfRound(TierPath tierPath, string levelName, int score, TrackingRoundOutcome outcome, Dictionary<string, object> data = null)
		{
			Dictionary<string, object> call = Copy(data);
			// Round parameters override the caller's data, and the fixed keys below override both.
			foreach (KeyValuePair<string, object> pair in _roundParameters)
			{
				call[pair.Key] = pair.Value;
			}
			call["lvl"] = tierPath.ToFormattedId();
			call["lvl_name"] = levelName;
			call["score"] = score;
			call["outcome"] = outcome.ToString();
			Send("eor", call);
			// Cleared only after Send, so the eor event still carries the round id.
			_currentRoundId = string.Empty;
			_roundParameters.Clear();
		}

		public void TrackHardCurrencySpent(HardCurrencyFlowTrackingData tracking)
		{
			Dictionary<string, object> call = new Dictionary<string, object>(StringComparer.Ordinal);
			tracking.AddParametersToTrackingCall(call);
			Send("hact", call);
		}

		public void TrackPerformance(PerformanceTrackerResult result)
		{
			Dictionary<string, object> call = new Dictionary<string, object>(StringComparer.Ordinal);
			result.AddParametersToTrackingCall(call);
			Send("performance", call);
		}

		public void OnBootstrapFinished()
		{
			Send("bootstrap_finished", null);
		}

		public void TrackPaymentFunnel(PaymentFlowTrackingData trackingData, string step, string transactionId, string message, string productId)
		{
			Dictionary<string, object> call = new Dictionary<string, object>(StringComparer.Ordinal);
			if (trackingData != null)
			{
				// Tracking data is optional; the explicit keys written next replace any keys of
				// the same name that it set.
				trackingData.AddParametersToTrackingCall(call);
			}
			call["step"] = step;
			call["transaction_id"] = transactionId;
			call["msg"] = message;
			call["product_id"] = productId;
			Send("payment_funnel", call);
		}

		public void TrackFunnel(FunnelStep step)
		{
			Dictionary<string, object> call = new Dictionary<string, object>(StringComparer.Ordinal);
			call["step"] = step.ToString();
			Send("funnel", call);
		}

		public void TrackRatingFunnel(string step, int stepIndex)
		{
			Dictionary<string, object> call = new Dictionary<string, object>(StringComparer.Ordinal);
			call["step"] = step;
			call["step_idx"] = stepIndex;
			Send("rating_funnel", call);
		}

		public void TrackShowMeButton(ShowMeButtonFlowTrackingData data)
		{
			Dictionary<string, object> call = new Dictionary<string, object>(StringComparer.Ordinal);
			// Here data must not be null, unlike in TrackPaymentFunnel.
			data.AddParametersToTrackingCall(call);
			Send("show_me_button", call);
		}

		/// <summary>
		/// Adds what every tracking call carries, for calls that go to other services.
		/// </summary>
		public void AddAllParametersToExternalTrackingCall(Dictionary<string, object> data)
		{
			// Also works before readiness, but then adds no provider parameters.
			AddCommonParameters(data);
		}

		public void TrackIncome(string currency, int quantity, int usedMultiplier, string source, string transaction_id)
		{
			Dictionary<string, object> call = new Dictionary<string, object>(StringComparer.Ordinal);
			call["currency"] = currency;
			call["quantity"] = quantity;
			// TrackingIncomeIsDoubleReward gives the values: 1 for a normal reward, 2 for a
			// doubled one.
			call["multiplier"] = usedMultiplier;
			call["source"] = source;
			call["transaction_id"] = transaction_id;
			Send("income", call);
		}

		public void TrackPlayButton(string behaviour)
		{
			Dictionary<string, object> call = new Dictionary<string, object>(StringComparer.Ordinal);
			call["behaviour"] = behaviour;
			Send("play_button", call);
		}

		public void TrackGDPRPopup(string action, long version)
		{
			Dictionary<string, object> call = new Dictionary<string, object>(StringComparer.Ordinal);
			call["action"] = action;
			call["version"] = version;
			Send("gdpr_popup", call);
		}

		public void TrackUseBoost(Dictionary<string, object> data)
		{
			Send("use_boost", data);
		}

		public void TrackCityTransaction(Dictionary<string, object> data)
		{
			Send("city_transaction", data);
		}

		public void TrackHardCurrencyFunnel(Dictionary<string, object> data)
		{
			Send("hard_currency_funnel", data);
		}

		public void TrackDailyChallenge(Dictionary<string, object> data)
		{
			Send("daily_challenge", data);
		}

		public void TrackVideoAd(Dictionary<string, object> data)
		{
			Send("video_ad", data);
		}

		public void TrackFacebook(Dictionary<string, object> data)
		{
			Send("facebook", data);
		}

		public void TrackFacebookDetails(Dictionary<string, object> data)
		{
			Send("facebook_details", data);
		}

		public void TrackFacebookAppRequest(Dictionary<string, object> data)
		{
			Send("facebook_app_request", data);
		}

		public void TrackFacebookAppRequestHandled(Dictionary<string, object> data)
		{
			Send("facebook_app_request_handled", data);
		}

		public void TrackAdWheelSpin(Dictionary<string, object> data)
		{
			Send("ad_wheel_spin", data);
		}

		public void TrackCoinWheelSpin(Dictionary<string, object> data)
		{
			Send("coin_wheel_spin", data);
		}

		public void TrackIngameWheelSpin(Dictionary<string, object> data)
		{
			Send("ingame_wheel_spin", data);
		}

		public void TrackGameplayResultAdWheelSpin(Dictionary<string, object> data)
		{
			Send("gameplay_result_ad_wheel_spin", data);
		}

		public void TrackMonumentChurnPrediction(Dictionary<string, object> data)
		{
			Send("monument_churn_prediction", data);
		}

		public void TrackMissions(Dictionary<string, object> data)
		{
			Send("missions", data);
		}

		public void TrackCDNStatistics(Dictionary<string, object> data)
		{
			Send("cdn_statistics", data);
		}

		public void TrackCustomization(Dictionary<string, object> data)
		{
			Send("customization", data);
		}

		public void TrackTimedEvent(Dictionary<string, object> data)
		{
			Send("timed_event", data);
		}

		public void TrackNativeCrosslinkEvent(Dictionary<string, object> data)
		{
			Send("native_crosslink", data);
		}

		public void TrackLoadingScreenInfo(Dictionary<string, object> data)
		{
			Send("loading_screen_info", data);
		}

		public void TrackDailyBonus(Dictionary<string, object> data)
		{
			Send("daily_bonus", data);
		}

		public void TrackPiggyBank(Dictionary<string, object> data)
		{
			Send("piggy_bank", data);
		}

		public void TrackCoffeeRush(Dictionary<string, object> data)
		{
			Send("coffee_rush", data);
		}

		public void TrackQuest(Dictionary<string, object> data)
		{
			Send("quest", data);
		}

		public void TrackCollection(Dictionary<string, object> data)
		{
			Send("collection", data);
		}

		/// <summary>
		/// Writes a coin change into a tracking call ("nc").
		/// </summary>
		public static void AddNetCoinsToParameters(int netCoins, Dictionary<string, object> data)
		{
			data[TrackingConstants.CityTransactions.NET_COINS] = netCoins;
		}

		/// <summary>
		/// Writes the common, rare and epic resource changes into a tracking call ("nr1".."nr3").
		/// </summary>
		public static void AddNetResourcesToParameters(IResourceCollectionReadonly netResources, Dictionary<string, object> data)
		{
			data[TrackingConstants.CityTransactions.NET_RESOURCE1] = netResources.GetAmountOfType(Resource.Type.Common);
			data[TrackingConstants.CityTransactions.NET_RESOURCE2] = netResources.GetAmountOfType(Resource.Type.Rare);
			data[TrackingConstants.CityTransactions.NET_RESOURCE3] = netResources.GetAmountOfType(Resource.Type.Epic);
		}

		/// <summary>
		/// Writes the hinge remover, fireball and bomb rush changes into a tracking call
		/// ("nb1".."nb3").
		/// </summary>
		public static void AddNetBoostsToParameters(List<Boost> netBoosts, Dictionary<string, object> data)
		{
			data[TrackingConstants.CityTransactions.NET_BOOST1] = Boost.GetNumberOfBoostInAList(netBoosts, BoostType.RemoveHinge);
			data[TrackingConstants.CityTransactions.NET_BOOST2] = Boost.GetNumberOfBoostInAList(netBoosts, BoostType.Fireball);
			data[TrackingConstants.CityTransactions.NET_BOOST3] = Boost.GetNumberOfBoostInAList(netBoosts, BoostType.BombRush);
		}

		/// <summary>
		/// Events before the application is ready wait, so they get its parameters too; they go
		/// out in batches of the batch size.
		/// </summary>
		private void Send(string callName, Dictionary<string, object> data)
		{
			Dictionary<string, object> call = Copy(data);
			// Written into the copy after the caller's keys, so a caller's call or ts key is
			// replaced.
			call["call"] = callName;
			call["ts"] = DateTime.UtcNow.ToString("o");
			if (_isApplicationReady)
			{
				// Before readiness the event is formatted without tid, sid, rid, ab, the user ids
				// or provider parameters, and it is queued in that form.
				AddCommonParameters(call);
			}
			_pendingEvents.Add(Format(call));
			// For example, with batch size 3 the first two events wait and the third writes out
			// all three. Before readiness nothing is written, however long the queue grows.
			if (_isApplicationReady && _pendingEvents.Count >= _batchSize)
			{
				Flush();
			}
		}

		private void Flush()
		{
			foreach (string line in _pendingEvents)
			{
				// Lines go out in the order they were sent.
				Debug.Log("tracking " + line);
			}
			_pendingEvents.Clear();
		}

		private void AddCommonParameters(Dictionary<string, object> data)
		{
			// The tracking id is created and stored on first use.
			data["tid"] = GetTrackingId();
			data["sid"] = _sessionId;
			data["rid"] = _currentRoundId;
			data["ab"] = _abTests;
			data["fb_uid"] = _facebookUserId;
			data["sbs_uid"] = _sbsUserId;
			if (_parameterProvider != null)
			{
				// The provider writes last, so its keys win over the ones set above.
				_parameterProvider.AddParametersTo(data);
			}
		}

		private static Dictionary<string, object> Copy(Dictionary<string, object> data)
		{
			// Always returns a new dictionary with ordinal keys, so the caller's dictionary is
			// never changed; the values are shared, not cloned.
			return data == null
				? new Dictionary<string, object>(StringComparer.Ordinal)
				: new Dictionary<string, object>(data, StringComparer.Ordinal);
		}

		private static string Format(Dictionary<string, object> call)
		{
			StringBuilder builder = new StringBuilder();
			foreach (KeyValuePair<string, object> pair in call)
			{
				if (builder.Length > 0)
				{
					builder.Append(' ');
				}
				// Values are written with ToString. For example, keys call=eor and score=5 give
				// "call=eor score=5", and a null value leaves just "key=".
				builder.Append(pair.Key).Append('=').Append(pair.Value);
			}
			return builder.ToString();
		}

		private static string GetOrCreateId(string key)
		{
			string id = PlayerPrefs.GetString(key, string.Empty);
			if (string.IsNullOrEmpty(id))
			{
				// Saved at once, so every later call and launch returns the same id until
				// PlayerPrefs is cleared.
				id = Guid.NewGuid().ToString();
				PlayerPrefs.SetString(key, id);
				PlayerPrefs.Save();
			}
			return id;
		}
	}
}

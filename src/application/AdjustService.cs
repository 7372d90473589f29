/*
 * Starts the Adjust SDK and sends events to it. Init has to run before Track or TrackPurchase, and
 * until then both log a warning and drop the event. Both build their event through CreateEvent,
 * which adds the tracking id when a tracking service is passed.
 */
using System.Collections.Generic;
using com.adjust.sdk;
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.application
{
	/// <summary>
	/// Attribution tracking through the Adjust SDK. Init starts the SDK once (later calls are
	/// ignored); events are keyed by their Adjust event token and carry the tracking id.
	/// </summary>
	public class AdjustService : MonoBehaviour, IAdjustService
	{
		private const string APP_TOKEN = "YOUR_ADJUST_APP_TOKEN";
		private const string PURCHASE_EVENT_TOKEN = "ADJUST_PURCHASE_EVENT_TOKEN";
		private const string TRACKING_ID_PARAMETER = "tracking_id";

		private bool _isStarted;

		public void Init(ITrackingService trackingService)
		{
			if (_isStarted)
			{
				return;
			}
			// Any environment other than PRODUCTION starts the SDK against Sandbox.
			AdjustEnvironment environment = SbsEnvironment.CurrentEnvironment == SbsEnvironment.Environment.PRODUCTION
				? AdjustEnvironment.Production
				: AdjustEnvironment.Sandbox;
			AdjustConfig config = new AdjustConfig(APP_TOKEN, environment);
			config.setLogLevel(AdjustLogLevel.Warn);
			config.setSendInBackground(true);
			Adjust.start(config);
			// The flag is set only after Adjust.start returns, so repeated Init calls start the
			// SDK only once.
			_isStarted = true;
		}

		public void Track(string eventName, ITrackingService trackingService)
		{
			if (!_isStarted)
			{
				SBDebug.LogWarning("Adjust event before Init", eventName);
				return;
			}
			Adjust.trackEvent(CreateEvent(eventName, trackingService));
		}

		public void TrackPurchase(double amount, string currencyCode, ITrackingService trackingService)
		{
			if (!_isStarted)
			{
				SBDebug.LogWarning("Adjust purchase before Init", currencyCode);
				return;
			}
			// Every purchase uses the same event token; only the revenue amount and currency
			// differ.
			AdjustEvent adjustEvent = CreateEvent(PURCHASE_EVENT_TOKEN, trackingService);
			adjustEvent.setRevenue(amount, currencyCode);
			Adjust.trackEvent(adjustEvent);
		}

		private static AdjustEvent CreateEvent(string eventToken, ITrackingService trackingService)
		{
			AdjustEvent adjustEvent = new AdjustEvent(eventToken);
			// With a null tracking service the event is still built and sent, just without the
			// tracking id callback parameter.
			if (trackingService != null)
			{
				adjustEvent.addCallbackParameter(TRACKING_ID_PARAMETER, trackingService.GetTrackingId());
			}
			return adjustEvent;
		}
	}
}

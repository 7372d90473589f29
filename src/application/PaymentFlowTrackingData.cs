using System;
using System.Collections.Generic;

namespace fenlevio.application
{
	/// <summary>
	/// One real-money purchase flow, opened from a coins flow: the shop visit's uuid, whether the
	/// shop looks for special offers, and the daily deal shown in it.
	/// </summary>
	public class PaymentFlowTrackingData
	{
		public readonly string uuid;
		public readonly HardCurrencyFlowTrackingData hardCurrencyFlowTrackingData;
		public readonly bool checkForSpecialOffers;

		public string DailyDealId { get; private set; }

		public PaymentFlowTrackingData(HardCurrencyFlowTrackingData hardCurrencyFlowTrackingData, bool checkForSpecialOffers = false)
		{
			this.uuid = Guid.NewGuid().ToString();
			this.hardCurrencyFlowTrackingData = hardCurrencyFlowTrackingData;
			this.checkForSpecialOffers = checkForSpecialOffers;
			DailyDealId = string.Empty;
		}

		public void SetDailyDealId(string dailyDealId)
		{
			DailyDealId = dailyDealId ?? string.Empty;
		}

		public void AddParametersToTrackingCall(Dictionary<string, object> data)
		{
			data["pay_uuid"] = uuid;
			data["dd_id"] = DailyDealId;
			if (hardCurrencyFlowTrackingData != null)
			{
				hardCurrencyFlowTrackingData.AddParametersToTrackingCall(data);
			}
		}
	}
}

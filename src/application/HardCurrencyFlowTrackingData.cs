using System;
using System.Collections.Generic;
using fenlevio.city;

namespace fenlevio.application
{
	/// <summary>
	/// One soft-currency (coins) spending flow: where it started, what was picked and how far the
	/// funnel got. Every funnel call of the flow carries the same uuid and the next step index.
	/// </summary>
	public class HardCurrencyFlowTrackingData
	{
		public readonly string uuid;
		public readonly string flow;
		public readonly string origin;
		public readonly bool inGameplay;
		public readonly TierPath tierPath;

		private int _stepIndex;
		private string _productId = string.Empty;
		private int _amount;
		private int _price;

		public HardCurrencyFlowTrackingData(string flow, string origin, bool inGameplay = false, TierPath tierPath = default(TierPath))
		{
			this.uuid = Guid.NewGuid().ToString();
			this.flow = flow;
			this.origin = origin;
			this.inGameplay = inGameplay;
			this.tierPath = tierPath;
		}

		public void ProductSelected(string productId, int amount, int price)
		{
			_productId = productId;
			_amount = amount;
			_price = price;
		}

		public void IncrementStepIndex()
		{
			_stepIndex++;
		}

		public void AddParametersToTrackingCall(Dictionary<string, object> data)
		{
			data["hc_uuid"] = uuid;
			data["flow"] = flow;
			data["orgn"] = origin;
			data["step_idx"] = _stepIndex;
			data["in_gp"] = inGameplay ? 1 : 0;
			data["lvl"] = tierPath.ToFormattedId();
			data["prod"] = _productId;
			data["amount"] = _amount;
			data["price"] = _price;
		}
	}
}

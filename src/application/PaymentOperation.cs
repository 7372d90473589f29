/*
 * Mutable record of one purchase attempt. The constructor sets only the product id; the outcome
 * fields keep their defaults until someone assigns them.
 */
using Alsanor.Services.InAppPurchase;
using UnityEngine;
using Alsanor.Foundation.Json;
using fenlevio.foundation;
using JetBrains.Annotations;

namespace fenlevio.application
{
	public class PaymentOperation
	{
		public string productId;
		public PaymentFlowTrackingData flowTrackingData;
		public bool wasSuccessful;
		public PurchaseFailureReason failureReason;
		public bool hasFinished;

		public PaymentOperation(string productId)
		{
			this.productId = productId;
		}
	}
}

/*
 * Holds one in-flight purchase: its product ID, tracking data and result callbacks. Each On method
 * forwards a result to its matching callback only if that callback is still set, so any callback
 * may be null.
 */
using System;

namespace fenlevio.application {
	public class PendingPurchase {
		public readonly string productID;
		public PaymentFlowTrackingData flowTrackingData;
		private Action<string> onSuccess;
		private Action<UnityEngine.Purchasing.PurchaseFailureReason> onFailure;
		private Action onFraudSuspected;

		public PendingPurchase(string productID, PaymentFlowTrackingData flowTrackingData,
		                       Action<string> onSuccess, Action<UnityEngine.Purchasing.PurchaseFailureReason> onFailure, Action onFraudSuspected) {
			this.productID = productID;
			this.flowTrackingData = flowTrackingData;
			this.onSuccess = onSuccess;
			this.onFailure = onFailure;
			this.onFraudSuspected = onFraudSuspected;
		}

		/// <summary>
		/// Drops all three callbacks, so any later result is silently ignored rather than
		/// delivered.
		/// </summary>
		public void MarkCallbackUnsafe() {
			onSuccess = null;
			onFailure = null;
			onFraudSuspected = null;
		}

		/// <summary>
		/// Forwards the ID given here, not the stored productID field.
		/// </summary>
		public void OnSuccess(string productID) {
			if (onSuccess != null) onSuccess(productID);
		}

		public void OnFailure(UnityEngine.Purchasing.PurchaseFailureReason purchaseFailureReason) {
			if (onFailure != null) onFailure(purchaseFailureReason);
		}

		public void OnFraudSuspected() {
			if (onFraudSuspected != null) onFraudSuspected();
		}
	}
}

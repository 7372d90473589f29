/*
 * Serializable record of one resource transaction: an id, a resource type and an amount, set
 * through the three-argument constructor or left at defaults.
 */
using System;

namespace fenlevio.application {
#region ResourceTransactionReceiptClass
	[Serializable]
	public class ResourceTransactionReceipt {
		public string id;
		public Resource.Type type;
		public int amount;

		public ResourceTransactionReceipt() {}

		public ResourceTransactionReceipt(string id, Resource.Type type, int amount) {
			this.id = id;
			this.type = type;
			this.amount = amount;
		}
	}
	#endregion
}

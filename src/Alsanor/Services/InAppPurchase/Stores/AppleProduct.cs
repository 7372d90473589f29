using System;

namespace Alsanor.Services.InAppPurchase.Stores
{

// Represents a product as returned by the native store implementation.
// Must be kept in sync with native code.
[Serializable]
public struct AppleProduct
{

	/// <summary>
	/// Field names and types must match the native data, or values will not map.
	/// </summary>
	public string productId;
	public string title;
	public string description;
	public float priceAmount;
	public string currencyCode;
	public string priceText;
}

}

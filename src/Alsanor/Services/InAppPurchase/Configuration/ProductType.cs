namespace Alsanor.Services.InAppPurchase.Configuration
{

/// <summary>
/// Defines the broad classes of products.
/// Current we only focus on consumables
/// </summary>
public enum ProductType
{
    /// <summary>
    /// consumable products that can be purchased multiple times
    /// </summary>
    Consumable
}
}

namespace Alsanor.Services.InAppPurchase.Configuration
{
    /// <summary>
    /// Base of the per-store configuration interfaces; a store is its own configuration.
    /// </summary>
    public interface IStoreConfiguration
    {
    }
}

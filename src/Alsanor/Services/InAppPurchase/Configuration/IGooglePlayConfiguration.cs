/*
 * Chainable Google Play settings: a public key and two logging switches, each returning this
 * interface.
 */
namespace Alsanor.Services.InAppPurchase.Configuration
{
    public interface IGooglePlayConfiguration : IStoreConfiguration
    {
        IGooglePlayConfiguration SetPublicKey(string key);
        IGooglePlayConfiguration EnableVeboseLogging();
        IGooglePlayConfiguration EnableRelayLoggingToUnity();
    }
}

/*
 * Chainable Apple store settings: an application user name and a verbose logging switch.
 */
namespace Alsanor.Services.InAppPurchase.Configuration
{
    public interface IAppleStoreConfiguration : IStoreConfiguration
    {
        IAppleStoreConfiguration SetApplicationUserName(string value);
        IAppleStoreConfiguration EnableVeboseLogging();
    }
}

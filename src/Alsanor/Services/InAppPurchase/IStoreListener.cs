using LogType=UnityEngine.LogType;
using Alsanor.Services.InAppPurchase;

/// <summary>
/// The method IStoreListener.ProcessPurchase should return Complete to
/// confirm that the purchase is acceptable unless the transaction should be stored
/// locally in Unity Store and processed later.
/// </summary>
namespace Alsanor.Services.InAppPurchase
{
/// <summary>
/// Complete confirms the purchase now; Pending keeps the transaction stored to be processed later.
/// </summary>
public enum PurchaseProcessingResult
{
    Complete, Pending
}

/// <summary>
/// Represents the ID of a store. Because a store may be available on
/// multiple platforms, a specialized Store can represent one such
/// implementation, or the store may be a 'Universal' implementation
/// capable of running multiple places.
/// </summary>
public enum StoreId
{
    UnknownStore,
    AppleStore,
    GooglePlayStore
}

/// <summary>
/// Receives store setup results, purchase results and native log messages from the purchase layer.
/// </summary>
public interface IStoreListener
{

    void OnInitialized(IStoreController controller);

    void OnInitializedFailed(InitializationFailureReason error);

    /// <summary>
    /// The returned value decides whether the transaction is confirmed now or kept pending.
    /// </summary>
    PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs  e);

    void OnPurchaseFailed(PurchaseFailedEventArgs  e);
    void OnLogNativeMessage(LogType type, string message);
    /// <summary>
    /// Called with the product id when a purchase is deferred and not yet finished.
    /// </summary>
    void OnPurchaseDeferred(string productId);
}

/// <summary>
/// Reasons why the store might fail to initialize.
/// </summary>
public enum InitializationFailureReason
{
    /// <summary>
    /// This store or our access to it is somehow disabled.
    /// </summary>
    PurchasingUnavailable,

    /// <summary>
    /// No products are available for purchase.
    /// </summary>
    NoProductsAvailable,

    /// <summary>
    /// IAP is not supported on this build of the app, e.g. amazon app built for iOS
    /// </summary>
    AppNotKnown
}

}

/*
 * Declares an injectable service that initialises, tracks named events and tracks purchases by
 * amount and currency code. Every call receives the ITrackingService to use.
 */
using fenlevio.application;

namespace fenlevio
{
    public interface IAdjustService : IInjectable
    {
        void Init(ITrackingService trackingService);
        void Track(string eventName, ITrackingService trackingService);
        void TrackPurchase(double amount, string currencyCode, ITrackingService trackingService);
    }
}

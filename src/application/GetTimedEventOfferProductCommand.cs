/*
 * Resolves the store product for an offer event. The event's segment-specific offer id selects an
 * entry in the offers config, and that entry's product id is looked up among the payment service's
 * products.
 */
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.Purchasing;
using fenlevio.foundation;

namespace fenlevio.application
{
    public class GetTimedEventOfferProductCommand : BaseCommand
    {
        [Inject]
        protected ConfigService _configService;

        [Inject]
        protected IPaymentService _paymentService;

        public GetTimedEventOfferProductCommand()
        {

        }

        [CanBeNull]
        public Product Execute(OfferTimedEvent timedEvent)
        {
            // GetOfferId throws if the event has no segment yet, so segment assignment must happen
            // before this command runs.
            string offerId = timedEvent.GetOfferId();
            
            OfferConfigEntry offerConfigEntry = _configService.GetConfig<OffersConfig>().GetEntryForOfferId(offerId);
            
            return _paymentService.GetProducts().WithID(offerConfigEntry.productId);
        }
    }
}

/*
 * Registers the injected payment service listener with the injected payment service when executed;
 * it does nothing else.
 */
using fenlevio.foundation;

namespace fenlevio.application
{
    public class ApplicationReadyToApplyPurchases : BaseCommand
    {
        [Inject]
        protected IPaymentService _paymentService;
        [Inject]
        protected IPaymentServiceListener _paymentServiceListener;

        public void Execute()
        {
            _paymentService.SetListener(_paymentServiceListener);
        }
    }
}

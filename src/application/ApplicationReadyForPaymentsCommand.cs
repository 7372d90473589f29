/*
 * Connects the injected payment listener to the injected payment service; both are filled by
 * injection before Execute runs.
 */
using fenlevio.foundation;

namespace fenlevio.application {

    public class ApplicationReadyForPaymentsCommand : BaseCommand {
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

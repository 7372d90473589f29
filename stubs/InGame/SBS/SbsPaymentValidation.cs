// Stand-in for the maker's receipt validation service (Alsanor.Services.Payment): every receipt is refused.
// It lives in src because it implements ISbsPaymentValidation from Helpshift_All_DevSig.cs.
using System.Collections.Generic;

namespace Alsanor.Services.Payment
{
    public class SbsPaymentValidation : ISbsPaymentValidation
    {
        public IEnumerator<PaymentValidationResult> ValidateAppStoreReceipt(string receiptInBase64,
            Dictionary<string, object> trackingData, string transactionId, string bundleId)
        {
            yield return PaymentValidationResult.Failure;
        }

        public IEnumerator<PaymentValidationResult> ValidateGooglePlayReceipt(string receiptInBase64, string signature,
            Dictionary<string, object> trackingData)
        {
            yield return PaymentValidationResult.Failure;
        }
    }
}

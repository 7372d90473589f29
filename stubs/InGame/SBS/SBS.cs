// Stand-in for the maker's backend facade (Alsanor.Services.SBS): a local user, no server, a local key-value store,
// refusing payment validation. It lives in src because its members are typed with interfaces from
// Helpshift_All_DevSig.cs.
using Alsanor.Core.Network;
using Alsanor.Services.Authentication;
using Alsanor.Services.KeyValueStore;
using Alsanor.Services.Payment;

namespace Alsanor.Services
{
    public static class SBS
    {
        /// <summary>
        /// The environments the facade tells apart; Debug is the CI build.
        /// </summary>
        public static class Environments
        {
            public static SbsEnvironment.Environment Debug
            {
                get { return SbsEnvironment.Environment.CI; }
            }
        }

        private static readonly SbsAuthentication _authentication = new SbsAuthentication();
        private static readonly SbsNetworking _networking = new SbsNetworking();
        private static readonly SbsKeyValueStore _keyValueStore = new SbsKeyValueStore();
        private static readonly SbsPaymentValidation _paymentValidation = new SbsPaymentValidation();

        /// <summary>
        /// Nothing to connect to, so the facade is ready from the start.
        /// </summary>
        public static bool IsInitialized
        {
            get { return true; }
        }

        public static SbsAuthentication Authentication
        {
            get { return _authentication; }
        }

        public static ISbsNetworking Networking
        {
            get { return _networking; }
        }

        public static SbsKeyValueStore KeyValueStore
        {
            get { return _keyValueStore; }
        }

        public static ISbsPaymentValidation PaymentValidation
        {
            get { return _paymentValidation; }
        }
    }
}

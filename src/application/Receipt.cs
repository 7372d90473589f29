/*
 * Serializable data holders for a store receipt and for a Google payload's json and signature.
 */
using System;

namespace fenlevio.application
{
    [Serializable]
    public class Receipt
    {
        public String Store;
        public String TransactionID;
        public String Payload;
    }

    [Serializable]
    public class GooglePayload
    {
        public String json;
        public String signature;
    }
}

/*
 * One immutable inbox entry: its request type, the app request id and the Facebook id of the
 * sender.
 */
namespace fenlevio.application
{
    public class LifeRequest
    {
        public readonly LifeRequestType type;
        public readonly string appRequestId;
        public readonly string senderFacebookUserId;

        public LifeRequest(LifeRequestType type, string appRequestId, string senderFacebookUserId)
        {
            this.type = type;
            this.appRequestId = appRequestId;
            this.senderFacebookUserId = senderFacebookUserId;
        }
    }
}

/*
 * Declares an injectable service for life requests between users, which reads its inbox through
 * InboxData. Each operation has its own signals. RefreshInbox pairs with
 * RefreshInboxCompleteSignal. The three consume calls, for one request, the next of a type, or all
 * of a type for given users, pair with the consume started and consume result signals.
 * SendLifeRequests pairs with its result signal. The result payload types are nested in
 * LifeRequestsService.
 */
using Alsanor.Signals;
using fenlevio.foundation;
using System.Collections.Generic;

namespace fenlevio.application
{
    public interface ILifeRequestsService : IInjectable
    {
        void RefreshInbox();
        Signal RefreshInboxCompleteSignal { get; }
        ILifeRequestsInboxDataReadonly InboxData { get; }

        void ConsumeLifeRequest(LifeRequest lifeRequest);
        void ConsumeNextRequestOfType(LifeRequestType lifeRequestType);
        void ConsumeAllRequestsOfTypeForUsers(LifeRequestType lifeRequestType, IEnumerable<string> userIds);
        Signal<LifeRequest> ConsumeLifeRequestStartedSignal { get; }
        Signal<LifeRequestsService.ConsumeRequestResult> ConsumeLifeRequestResultSignal { get; }

        void SendLifeRequests(LifeRequestType lifeRequestType, IEnumerable<string> userIds);
        Signal<LifeRequestsService.SendRequestResult> SendLifeRequestsResultSignal { get; }
    }
}

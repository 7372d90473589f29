/*
 * Life-requests service whose operations all return without effect: refreshing the inbox,
 * consuming requests singly, by type or for users, and sending requests. The constructor creates
 * all four signals so subscribing never meets a null signal, but nothing in the class dispatches
 * them. InboxData is a plain settable property and stays null until assigned.
 */
using System.Collections.Generic;
using fenlevio.application;
using Alsanor.Signals;
using LifeRequest = fenlevio.application.LifeRequest;

namespace fenlevio.listofscreens
{
    public class MockLifeRequestsService : ILifeRequestsService
    {
        public MockLifeRequestsService()
        {
            RefreshInboxCompleteSignal = new Signal();
            ConsumeLifeRequestStartedSignal = new Signal<LifeRequest>();
            ConsumeLifeRequestResultSignal = new Signal<LifeRequestsService.ConsumeRequestResult>();
            SendLifeRequestsResultSignal = new Signal<LifeRequestsService.SendRequestResult>();
        }

        public void RefreshInbox()
        {
        }

        public Signal RefreshInboxCompleteSignal { get; private set; }
        
        public ILifeRequestsInboxDataReadonly InboxData { get; set; }

        public void ConsumeLifeRequest(LifeRequest lifeRequest)
        {
        }

        public void ConsumeNextRequestOfType(LifeRequestType lifeRequestType)
        {
        }

        public void ConsumeAllRequestsOfTypeForUsers(LifeRequestType lifeRequestType, IEnumerable<string> userIds)
        {
        }

        public Signal<LifeRequest> ConsumeLifeRequestStartedSignal { get; private set; }
        public Signal<LifeRequestsService.ConsumeRequestResult> ConsumeLifeRequestResultSignal { get; private set; }
        
        public void SendLifeRequests(LifeRequestType lifeRequestType, IEnumerable<string> userIds)
        {
        }

        public Signal<LifeRequestsService.SendRequestResult> SendLifeRequestsResultSignal { get; private set; }
    }
}

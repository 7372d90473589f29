/*
 * Stands in for the life requests service with methods that do nothing, so no request is
 * refreshed, consumed or sent, and this class dispatches none of its signals. Each signal is still
 * created in the constructor, so subscribers get a non-null signal.
 */
using Alsanor.Signals;

namespace fenlevio.application
{
	public class MockLifeRequestsService : ILifeRequestsService, IInjectable
	{
		public MockLifeRequestsService()
		{
			this.RefreshInboxCompleteSignal = new Signal();
			this.ConsumeLifeRequestStartedSignal = new Signal<LifeRequest>();
			this.ConsumeLifeRequestResultSignal = new Signal<LifeRequestsService.ConsumeRequestResult>();
			this.SendLifeRequestsResultSignal = new Signal<LifeRequestsService.SendRequestResult>();
		}

		public void RefreshInbox()
		{
			return;
		}

		public Signal RefreshInboxCompleteSignal { get; private set; }

		/// <summary>
		/// This class never sets InboxData, so it stays null until a caller assigns it.
		/// </summary>
		public ILifeRequestsInboxDataReadonly InboxData { get; set; }

		public void ConsumeLifeRequest(LifeRequest lifeRequest)
		{
			return;
		}

		public void ConsumeNextRequestOfType(LifeRequestType lifeRequestType)
		{
			return;
		}

		public void ConsumeAllRequestsOfTypeForUsers(LifeRequestType lifeRequestType, System.Collections.Generic.IEnumerable<string> userIds)
		{
			return;
		}

		public Signal<LifeRequest> ConsumeLifeRequestStartedSignal { get; private set; }

		public Signal<LifeRequestsService.ConsumeRequestResult> ConsumeLifeRequestResultSignal { get; private set; }

		public void SendLifeRequests(LifeRequestType lifeRequestType, System.Collections.Generic.IEnumerable<string> userIds)
		{
			return;
		}

		public Signal<LifeRequestsService.SendRequestResult> SendLifeRequestsResultSignal { get; private set; }
	}
}

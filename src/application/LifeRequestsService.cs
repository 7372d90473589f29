/*
 * Handles Facebook app requests that carry lives. RefreshInbox reads /me/apprequests page by page
 * into a fresh inbox, deletes duplicate requests on Facebook, and then publishes the inbox with
 * RefreshInboxCompleteSignal. The consume methods delete requests on Facebook. Queued requests are
 * chained, because each delete callback removes the request from the inbox, dispatches a result
 * and starts the next queued request. SendLifeRequests splits recipients into batches, sends them
 * one after another, collects the accepted recipients and dispatches one result.
 */
using System.Collections.Generic;
using Alsanor.Signals;
using Facebook.Unity;

namespace fenlevio.application
{
    public class LifeRequestsService : ILifeRequestsService, IInjectable
    {
        /// <summary>
        /// Most recipients passed to one FB.AppRequest call. For example, 120 ids are sent as
        /// batches of 50, 50 and 20.
        /// </summary>
        private const int MAX_REQUESTS_PER_BATCH = 50;

        /// <summary>
        /// Null until the first refresh finishes. It is then replaced as a whole, so a later
        /// refresh swaps in a new object rather than editing this one.
        /// </summary>
        private LifeRequestsInboxData _inboxData;
        
        /// <summary>
        /// Requests waiting to be deleted. After a delete callback has been handled, the next entry
        /// is dequeued.
        /// </summary>
        private readonly Queue<LifeRequest> _pendingRequestsToConsume = new Queue<LifeRequest>();

        private const string QUERY = "/me/apprequests";

        public LifeRequestsService()
        {
            RefreshInboxCompleteSignal = new Signal();
            ConsumeLifeRequestStartedSignal = new Signal<LifeRequest>();
            ConsumeLifeRequestResultSignal = new Signal<ConsumeRequestResult>();
            SendLifeRequestsResultSignal = new Signal<SendRequestResult>();
        }

        #region public methods
        /// <summary>
        /// The callback starts paging with no inbox argument, so each refresh builds a new inbox.
        /// </summary>
        public void RefreshInbox()
        {
            FB.API(QUERY, HttpMethod.GET, result =>
            {
                HandleGetRequestsCallback(result);
            });
        }

        /// <summary>
        /// Deletes directly without going through the pending queue.
        /// </summary>
        public void ConsumeLifeRequest(LifeRequest lifeRequest)
        {
            ConsumeRequest(lifeRequest);
        }
        
        /// <summary>
        /// Queues the first request of the type that is not already queued. The queue head is then
        /// started, which may be an earlier queued request rather than the one just added. If
        /// nothing matches, a request that is already pending is still started. Nothing happens
        /// before the first refresh.
        /// </summary>
        public void ConsumeNextRequestOfType(LifeRequestType lifeRequestType)
        {
            if (_inboxData != null) {
                foreach (var request in _inboxData.LifeRequestList) {
                    if (request.type == lifeRequestType && !_pendingRequestsToConsume.Contains(request)) {
                        _pendingRequestsToConsume.Enqueue(request);
                        break;
                    }
                }
                ConsumeNextPendingRequest();
            }
        }

        public void ConsumeAllRequestsOfTypeForUsers(LifeRequestType lifeRequestType, IEnumerable<string> userIds)
        {
            if (_inboxData != null) {
                // The ids are read once into a set, so each request needs only one lookup.
                var userIdsHashSet = new HashSet<string>(userIds);
                foreach (var request in _inboxData.LifeRequestList) {
                    if (request.type == lifeRequestType && userIdsHashSet.Contains(request.senderFacebookUserId)) {
                        _pendingRequestsToConsume.Enqueue(request);
                    }
                }
                // Only the first queued request starts here. The rest follow one by one from the
                // delete callbacks.
                ConsumeNextPendingRequest();
            }
        }
        
        public void SendLifeRequests(LifeRequestType lifeRequestType, IEnumerable<string> userIds)
        {
            bool isSendLife = lifeRequestType == LifeRequestType.SendLife;
            // Any type other than SendLife uses the ask-for-life texts.
            string title = L.Format(isSendLife ? LocaKeys.FACEBOOK_facebook_give_life_message_header : LocaKeys.FACEBOOK_facebook_ask_life_message_header);
            string message = L.Format(isSendLife ? LocaKeys.FACEBOOK_facebook_give_life_message_body : LocaKeys.FACEBOOK_facebook_ask_life_message_body);

            // SendLife maps to Send, AskForLife maps to AskFor, and any other type maps to None.
            var action = isSendLife
                ? FacebookAppRequestData.Action.Send
                : (lifeRequestType == LifeRequestType.AskForLife ? FacebookAppRequestData.Action.AskFor : FacebookAppRequestData.Action.None);
            const int maxRequestsPerBatch = MAX_REQUESTS_PER_BATCH;
            List<List<string>> batches = new List<List<string>>();
            List<string> currentBatch = null;
            
            // Split recipients into batches
            foreach (var userId in userIds)
            {
                // A new batch opens on the first id and whenever the current one holds 50. With no
                // ids there are no batches, so nothing is sent and no result signal is raised.
                if (currentBatch == null || currentBatch.Count >= maxRequestsPerBatch)
                {
                    currentBatch = new List<string>(maxRequestsPerBatch);
                    batches.Add(currentBatch);
                }
                currentBatch.Add(userId);
            }
            
            // One payload is serialized and sent with every batch. The receiver parses it back in
            // ParseAppRequest.
            string data = FormatVersionedData.Serialize(new FacebookAppRequestData(action, FacebookAppRequestData.Item.Life).ToFormatVersionedData());
            
            SendBatchedLifeRequests(title, message, data, lifeRequestType, batches);
        }
        #endregion
        
        #region public properties
        public ILifeRequestsInboxDataReadonly InboxData
        {
            get
            {
                return _inboxData;
            }
        }
        public Signal RefreshInboxCompleteSignal { get; private set; }
        public Signal<LifeRequest> ConsumeLifeRequestStartedSignal { get; private set; }
        public Signal<ConsumeRequestResult> ConsumeLifeRequestResultSignal { get; private set; }
        public Signal<SendRequestResult> SendLifeRequestsResultSignal { get; private set; }
        #endregion
        
        #region structs
        /// <summary>
        /// Result of one SendLifeRequests call. recipients holds only the ids that were accepted
        /// across batches and is null if none were. requestId comes from the last batch answered.
        /// </summary>
        public struct SendRequestResult
        {
            public readonly bool isSuccess;
            public readonly LifeRequestType lifeRequestType;
            public readonly IEnumerable<string> recipients;
            public readonly string requestId;
            
            public SendRequestResult(bool isSuccess, LifeRequestType lifeRequestType, IEnumerable<string> recipients, string requestId)
            {
                this.isSuccess = isSuccess;
                this.lifeRequestType = lifeRequestType;
                this.recipients = recipients;
                this.requestId = requestId;
            }
        }
        
        public struct ConsumeRequestResult
        {
            public bool isSuccess;
            public LifeRequest lifeRequest;
        }
        #endregion
        
        #region private methods

        #region GetLifeRequests

        /// <summary>
        /// Handles one page of results. The same inboxData object is passed to the next page's
        /// callback, so all pages fill one inbox. On the first page it is null and gets created.
        /// </summary>
        private void HandleGetRequestsCallback(IGraphResult result, LifeRequestsInboxData inboxData = null)
        {
            // get init inbox data object
            if (inboxData == null)
            {
                inboxData = new LifeRequestsInboxData();
            }
            
            if (string.IsNullOrEmpty(result.Error))
            {
                IDictionary<string, object> resultDict = result.ResultDictionary;
                if (resultDict != null)
                {
                    object objData;
                    if (resultDict.TryGetValue("data", out objData))
                    {
                        var list = (IList<object>)objData;
                        foreach (object requestObject in list)
                        {
                            LifeRequest lifeRequest = ParseAppRequest(requestObject);
                            if (lifeRequest != null)
                            {
                                // A request that matches one already in the inbox is deleted on
                                // Facebook without waiting for the result and is left out of the
                                // inbox.
                                if (inboxData.ContainsSameRequest(lifeRequest))
                                {
                                    // If the request already exists as the sender
                                    // has sent one before and not remove it.
                                    // Delete the request silently and move on.
                                    
                                    var path = "/" + lifeRequest.appRequestId;
                                    FB.API(path, HttpMethod.DELETE, HandleDeleteDuplicateRequestCallback);
                                    continue;
                                }
                                inboxData.AddLifeRequest(lifeRequest);
                            }
                        }
                    }

                    // try to retrieve next page
                    var retrieveNextPageInitialized =
                        FacebookAPIHelper.RetrieveNextPageOfAPIResult(resultDict, QUERY, nextResult =>
                        {
                            HandleGetRequestsCallback(nextResult, inboxData);
                        });

                    if (!retrieveNextPageInitialized)
                    {
                        FinishRefreshInbox(inboxData);
                    }
                }
            }
            else
            {
                // After an error, the requests gathered from earlier pages are still published.
                FinishRefreshInbox(inboxData);
            }
        }

        /// <summary>
        /// Turns one Graph entry into a LifeRequest. It needs the "from", "id" and "data" keys, a
        /// non-empty sender id and deserializable data. Otherwise it returns null, and any
        /// exception is logged and also gives null.
        /// </summary>
        private static LifeRequest ParseAppRequest(object requestObject)
        {
            LifeRequest request = null;
            try
            {
                var requestDict = (IDictionary<string, object>)requestObject;
                object id, from, dataObj;
                if (requestDict.TryGetValue("from", out from) &&
                    requestDict.TryGetValue("id", out id) &&
                    requestDict.TryGetValue("data", out dataObj))
                {
                    string data = (string) dataObj;
                    string requestId = (string) id;

                    string facebookUserId = null;
                    var userDict = (IDictionary<string, object>)from;
                    object objUserId;
                    if (userDict.TryGetValue("id", out objUserId))
                    {
                        facebookUserId = (string)objUserId;
                    }

                    var formatVersionedData = FormatVersionedData.Deserialize(data);
                    if (!string.IsNullOrEmpty(facebookUserId) && formatVersionedData != null && formatVersionedData.Data != null)
                    {
                        var appRequestData = FacebookAppRequestData.FromFormatVersionedData(formatVersionedData);
                        if (appRequestData != null)
                        {
                            // A life item with the Send action becomes SendLife, and one with
                            // AskFor becomes AskForLife. Any other item or action is still
                            // returned as a request, typed None.
                            LifeRequestType lifeRequestType = LifeRequestType.None;
                            if (appRequestData.item == FacebookAppRequestData.Item.Life)
                            {
                                if (appRequestData.action == FacebookAppRequestData.Action.Send)
                                {
                                    lifeRequestType = LifeRequestType.SendLife;
                                }
                                else if (appRequestData.action == FacebookAppRequestData.Action.AskFor)
                                {
                                    lifeRequestType = LifeRequestType.AskForLife;
                                }
                            }
                            request = new LifeRequest(lifeRequestType, requestId, facebookUserId);
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                SBDebug.LogError(e, "Error when parsing FB app request");
            }
            return request;
        }

        /// <summary>
        /// The inbox is assigned only here. Readers see either the previous inbox or the complete
        /// new one, never a partly filled one.
        /// </summary>
        private void FinishRefreshInbox(LifeRequestsInboxData inboxData)
        {
            _inboxData = inboxData;
            RefreshInboxCompleteSignal.Dispatch();
        }

        /// <summary>
        /// The result of a duplicate delete is only logged on error. The request was already left
        /// out of the inbox.
        /// </summary>
        private static void HandleDeleteDuplicateRequestCallback(IGraphResult result)
        {
            if (!string.IsNullOrEmpty(result.Error))
            {
                SBDebug.LogWarning("LifeRequestsService: Failed to delete duplicate request", $"Error: {result.Error}");
            }
        }
        #endregion
        
        #region Consume one request
        private void ConsumeRequest(LifeRequest lifeRequest)
        {
            // Listeners hear about the consume before the network call, and they get the result
            // later through ConsumeLifeRequestResultSignal.
            ConsumeLifeRequestStartedSignal.Dispatch(lifeRequest);
            FB.API("/" + lifeRequest.appRequestId, HttpMethod.DELETE, result =>
            {
                HandleDeleteRequestCallback(result, lifeRequest);
            });
        }
        
        private void ConsumeNextPendingRequest()
        {
            if (_pendingRequestsToConsume.Count > 0)
            {
                var lifeRequest = _pendingRequestsToConsume.Dequeue();
                ConsumeRequest(lifeRequest);
            }
        }

        /// <summary>
        /// On success the request leaves the inbox. On failure it stays there. In both cases the
        /// result is dispatched and the next queued request starts, so one failure does not stall
        /// the queue.
        /// </summary>
        private void HandleDeleteRequestCallback(IGraphResult result, LifeRequest lifeRequest)
        {
            ConsumeRequestResult r = new ConsumeRequestResult()
            {
                lifeRequest = lifeRequest
            };
            if (string.IsNullOrEmpty(result.Error))
            {
                r.isSuccess = true;
                _inboxData.RemoveLifeRequest(lifeRequest);
            }
            else
            {
                SBDebug.LogWarning("LifeRequestsService: Failed to delete request", $"Type: {lifeRequest.type}, RequestId: {lifeRequest.appRequestId}, Error: {result.Error}");
                r.isSuccess = false;
            }
            ConsumeLifeRequestResultSignal.Dispatch(r);
            ConsumeNextPendingRequest();
        }
        #endregion
        
        #region Send requests

        /// <summary>
        /// Sends the first remaining batch. The next batch is sent from the callback, so batches go
        /// out strictly one after another over the same list. successfulReceivers stays null until
        /// a batch is accepted.
        /// </summary>
        private void SendBatchedLifeRequests(string title, string message, string data, LifeRequestType lifeRequestType, List<List<string>> remainingBatches, List<string> successfulReceivers = null)
        {
            if (remainingBatches.Count > 0)
            {
                var currentBatch = remainingBatches[0];
                remainingBatches.Remove(currentBatch);
                FB.AppRequest(message, currentBatch, null, null, null, data, title, result =>
                {
                    HandleSendLifeRequestsCallback(result, title, message, data, lifeRequestType, remainingBatches, successfulReceivers);
                });
            }
        }

        private void HandleSendLifeRequestsCallback(IAppRequestResult result, string title, string message, string data, LifeRequestType lifeRequestType, List<List<string>> remainingBatches, List<string> successfulReceivers)
        {
            bool continueSending = false;
            if (string.IsNullOrEmpty(result.Error))
            {
                // A cancelled dialog, or a missing recipient list, counts as a failed batch just
                // like an error does.
                if (!result.Cancelled && result.To != null)
                {
                    continueSending = true;
                }
            }
            else
            {
                SBDebug.LogWarning("Error when send life requests", result.Error);
            }

            if (continueSending)
            {
                if (successfulReceivers == null)
                {
                    successfulReceivers = new List<string>(result.To);
                }
                else
                {
                    successfulReceivers.AddRange(result.To);
                }
            }
            // A failed batch stops the remaining ones. The result still reports success if earlier
            // batches went through. For example, with batches of 50, 50 and 20, a cancelled second
            // batch gives success with 50 recipients.
            if (remainingBatches.Count > 0 && continueSending)
            {
                // Continue sending other requests
                SendBatchedLifeRequests(title, message, data, lifeRequestType, remainingBatches, successfulReceivers);
            }
            else
            {
                var success = successfulReceivers != null && successfulReceivers.Count > 0;
                // Only the request id of the last answered batch is reported.
                SendLifeRequestsResultSignal.Dispatch(new SendRequestResult(success, lifeRequestType, successfulReceivers, result.RequestID));
            }
        }
        #endregion
        
        #endregion
    }
}

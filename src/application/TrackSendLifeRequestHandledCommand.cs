/*
 * Builds a parameter dictionary from a handled life request and forwards it to the tracking
 * service as a Facebook app-request event. Both injected properties must be set before Execute
 * runs.
 */
using System.Collections.Generic;
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.application
{
    /// <summary>
    /// Command for tracking a handled life request. 
    /// </summary>
    public class TrackSendLifeRequestHandledCommand : BaseCommand
    {
        [Inject]
        public FacebookModel _facebookModel { private get; set; }
        
        [Inject]
        public ITrackingService _trackingService { private get; set; }

        public void Execute(LifeRequest lifeRequest) 
        {
            Dictionary<string, object> fbParameters = new Dictionary<string, object>();
            // The request's type is mapped to its tracking value through the tracking constants
            // instead of being sent raw.
            fbParameters["type"] = TrackingConstants.Facebook.AppRequests.Type.ForLifeRequestType(lifeRequest.type);
            fbParameters["request_id"] = lifeRequest.appRequestId;
            fbParameters["sender"] = lifeRequest.senderFacebookUserId;
            // "pfbf" holds the number of entries in the Facebook model's friend list at the time
            // of tracking.
            fbParameters["pfbf"] = _facebookModel.friendDataList.Count;
                
            _trackingService.TrackFacebookAppRequestHandled(fbParameters);
        }
    }
}

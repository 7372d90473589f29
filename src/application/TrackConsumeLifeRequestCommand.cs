/*
 * Builds a tracking record for a life request that was handled and passes it to the tracking
 * service.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.application
{
	public class TrackConsumeLifeRequestCommand : BaseCommand
	{
		[Inject]
		protected FacebookModel _facebookModel;

		[Inject]
		protected ITrackingService _trackingService;

		public void Execute(LifeRequest lifeRequest)
		{
			// The request id that gets reported is the part of the app request id before the first
			// underscore; for example, "abc_123" gives "abc".
			var actualRequestIdSeparatorPosition = lifeRequest.appRequestId.IndexOf("_");

			// IndexOf returns -1 when there is no underscore, in which case the whole id is used.
			var actualRequestId = actualRequestIdSeparatorPosition < 0
				? lifeRequest.appRequestId
				: lifeRequest.appRequestId.Substring(0, actualRequestIdSeparatorPosition);

			var paramDict = new Dictionary<string, object>();
			paramDict["type"] = TrackingConstants.Facebook.AppRequests.Type.ForLifeRequestType(lifeRequest.type);
			paramDict["request_id"] = actualRequestId;
			paramDict["sender"] = lifeRequest.senderFacebookUserId;
			// The reported friend count is the current number of entries in the Facebook model's
			// friend list.
			paramDict["pfbf"] = _facebookModel.friendDataList.Count;

			_trackingService.TrackFacebookAppRequestHandled(paramDict);
		}


	}
}

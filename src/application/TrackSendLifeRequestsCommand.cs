/*
 * Builds a tracking record for life requests sent to a set of recipients and passes it to the
 * tracking service.
 */
using System;
using System.Collections.Generic;
using fenlevio.foundation;
using System.Text;

namespace fenlevio.application
{
	public class TrackSendLifeRequestsCommand : BaseCommand
	{
		[Inject]
		protected FacebookModel _facebookModel;

		[Inject]
		protected ITrackingService _trackingService;

		public void Execute(LifeRequestType lifeRequestType, string requestId, IEnumerable<string> recipientUserIds)
		{
			var paramDict = new Dictionary<string, object>();

			var usersCommaSeparated = new StringBuilder();
			var recipientsCount = 0;
			// Recipients are enumerated once, both to join their ids with commas and to count
			// them; ids a, b and c give "a,b,c" and 3.
			foreach(var recipientUserId in recipientUserIds)
			{
				// A comma goes before each id after the first, so none trails the list.
				if (usersCommaSeparated.Length != 0)
				{
					usersCommaSeparated.Append(",");
				}
				usersCommaSeparated.Append(recipientUserId);
				recipientsCount++;
			}

			paramDict["type"] = TrackingConstants.Facebook.AppRequests.Type.ForLifeRequestType(lifeRequestType);
			paramDict["request_id"] = requestId;
			paramDict["num_sent"] = recipientsCount;
			paramDict["receivers"] = usersCommaSeparated.ToString();
			paramDict["pfbf"] = _facebookModel.friendDataList.Count;

			_trackingService.TrackFacebookAppRequest(paramDict);
		}
	}
}

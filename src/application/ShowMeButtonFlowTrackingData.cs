using System;
using System.Collections.Generic;

namespace fenlevio.application
{
	/// <summary>
	/// One "show me" flow: the button pressed, what it pointed at and the level it opened.
	/// </summary>
	public class ShowMeButtonFlowTrackingData
	{
		public readonly string uuid;
		public readonly string source;
		public readonly string identifier;

		public string MissionId { get; private set; }
		public int LevelName { get; set; }

		public ShowMeButtonFlowTrackingData(string source, string identifier, string missionId = null)
		{
			this.uuid = Guid.NewGuid().ToString();
			this.source = source;
			this.identifier = identifier;
			MissionId = missionId;
		}

		public void AddParametersToTrackingCall(Dictionary<string, object> data)
		{
			data["sm_uuid"] = uuid;
			data["src"] = source;
			data["id"] = identifier;
			data["lvl"] = LevelName;
			data["mission"] = MissionId ?? string.Empty;
		}
	}
}

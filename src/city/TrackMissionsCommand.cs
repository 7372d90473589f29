/*
 * Sends a missions tracking event for an action. When a mission is supplied, the event adds its
 * id, type, highlight kind, list position and progress, and, when valid, its target and highlight
 * focus ids. With no data or no mission, only the action is sent.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
	public class TrackMissionsCommand : BaseCommand
	{
		[Inject] protected ITrackingService _trackingService;
		[Inject] protected MissionsModel _missionsModel;

		public void Execute(string action, Data data = null)
		{
			Dictionary<string, object> eventData = new Dictionary<string, object>();
			eventData["m_act"] = action;
			if (data != null && data.mission != null)
			{
				Mission mission = data.mission;
				eventData["m_id"] = mission.GetTrackingID();
				eventData["m_type"] = GetTypeString(mission);
				eventData["high_t"] = GetHighlightType(data);
				// The position is the mission's index in the current recommended list, matched by
				// reference, or -1 when the mission is not in the list.
				eventData["pos"] = _missionsModel.recommendedMissions.FindIndex((Mission m) => m == mission);
				eventData["m_pro"] = GetProgress(mission);
				if (mission.target.IsValid()) eventData["targ_id"] = mission.target.ToFormattedId();
				if (data.highlightInfo.focusPath.IsValid()) eventData["high_id"] = data.highlightInfo.focusPath.ToFormattedId();
			}
			_trackingService.TrackMissions(eventData);
		}

		private string GetTypeString(Mission mission)
		{
			// BeatALevel missions report their config mission type instead of the generic mission
			// type.
			return mission.type != Mission.Type.BeatALevel ? mission.type.ToString() : mission.configMissionType.ToString();
		}

		private string GetHighlightType(Data data)
		{
			switch (data.highlightInfo.highlightType)
			{
				case HighlightMissionNodeCommand.HighlightType.Level:
					return "level";
				case HighlightMissionNodeCommand.HighlightType.Building:
					return "building";
				default:
					return "none";
			}
		}

		private int GetProgress(Mission mission)
		{
			int missionProgress = 0;
			if (mission.progress.IsRelevant)
			{
				// Multiplying by 100.0f first makes the division floating point; 1 of 3 collected
				// gives 33.33, which rounds to 33.
				missionProgress = Mathf.RoundToInt(100.0f * mission.progress.collected / mission.progress.needed);
			}

			return missionProgress;
		}

		public class Data
		{
			public Mission mission;
			public MissionHighlightInfo highlightInfo;
		}
	}
}

using UnityEngine;
using Alsanor.Signals;
using fenlevio.foundation;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay
{
	/// <summary>
	/// The trigger area that stops the level from scrolling: every physics step it reports what
	/// stays inside it, one signal per kind of element. The scroll controller decides which kinds
	/// count for the level's objective.
	/// </summary>
	public class LevelScrollSensors : MonoBehaviour, ILevelScrollSensors
	{
		public ColliderStayEventsReporter sensor;

		private ObjectiveType _objectiveType;

		public Signal PigeonHouseSignal { get; private set; }
		public Signal DelimiterSignal { get; private set; }
		public Signal ObjectiveBalloonSignal { get; private set; }
		public Signal StorySignal { get; private set; }
		public Signal<GridNodeData> GridNodeSignal { get; private set; }
		public Signal<FireObjectiveFlammableData> FlammableSignal { get; private set; }

		public LevelScrollSensors()
		{
			PigeonHouseSignal = new Signal();
			DelimiterSignal = new Signal();
			ObjectiveBalloonSignal = new Signal();
			StorySignal = new Signal();
			GridNodeSignal = new Signal<GridNodeData>();
			FlammableSignal = new Signal<FireObjectiveFlammableData>();
		}

		/// <summary>
		/// Starts reporting; nothing is reported before the level's objective is known.
		/// </summary>
		public void Configure(ObjectiveType objectiveType)
		{
			_objectiveType = objectiveType;
			sensor.triggerStaySignal.RemoveListener(HandleTriggerStay);
			sensor.triggerStaySignal.AddListener(HandleTriggerStay);
			sensor.isReportingTriggerStay = true;
		}

		private void HandleTriggerStay(Collider2D otherCollider)
		{
			var otherObject = otherCollider.gameObject;
			if (TagsHelper.IsConnectableToGrid(otherObject))
			{
				var gridNodeBehaviour = otherObject.GetComponent<GridNodeBehaviour>();
				if (gridNodeBehaviour != null && gridNodeBehaviour.data != null)
				{
					GridNodeSignal.Dispatch(gridNodeBehaviour.data);
				}
			}
			else if (otherObject.CompareTag(Tags.PIGEON_HOUSE))
			{
				PigeonHouseSignal.Dispatch();
			}
			else if (otherObject.CompareTag(Tags.DELIMITER))
			{
				DelimiterSignal.Dispatch();
			}
			else if (otherObject.CompareTag(Tags.OBJECTIVE_BALLOON))
			{
				ObjectiveBalloonSignal.Dispatch();
			}
			else if (otherObject.CompareTag(Tags.GAMEPLAY_STORY_ELEMENT))
			{
				StorySignal.Dispatch();
			}
			else if (otherObject.CompareTag(Tags.FLAMMABLE))
			{
				var flammable = otherObject.GetComponentInParent<FireObjectiveFlammableBehaviour>();
				if (flammable != null && flammable.data != null)
				{
					FlammableSignal.Dispatch(flammable.data);
				}
			}
		}
	}
}

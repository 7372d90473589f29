/*
 * Contract for level-scroll sensors: Configure takes the level's ObjectiveType, and each kind of
 * sensed element has its own signal, some carrying that element's data.
 */
using UnityEngine;
using fenlevio.foundation;
using Alsanor.Signals;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay
{
	public interface ILevelScrollSensors
	{
		void Configure (ObjectiveType objectiveType);
		Signal PigeonHouseSignal { get; }
		Signal DelimiterSignal { get; }
		Signal ObjectiveBalloonSignal { get; }
		Signal StorySignal { get; }
		Signal<GridNodeData> GridNodeSignal { get; }
		Signal<FireObjectiveFlammableData> FlammableSignal { get; }
	}
}

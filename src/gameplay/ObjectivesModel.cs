/*
 * Tracks an objective's type, progress and goal. The objective is complete once progress reaches
 * or passes the goal, so a goal of 0 is complete from the start.
 */
using System;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay
{
	[Serializable]
	public class ObjectivesModel : IInjectable
	{
		public ObjectiveType objectiveType;
		public int progress;
		public int goal;

		public bool IsComplete
		{
			get { return progress >= goal; }
		}
	}
}

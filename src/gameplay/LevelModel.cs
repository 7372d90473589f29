/*
 * Holds per-level state that is shared through injection: live grid nodes, hinges, power-ups,
 * start parameters, feature overrides, start time and height. The override list turns its flags
 * into an integer set so they can be looked up quickly.
 */
using fenlevio.gameplay.config;
using fenlevio.application;
using Alsanor.Signals;
using System;
using System.Collections.Generic;

namespace fenlevio.gameplay
{
	public class LevelFeatureOverrideList
	{
		private readonly HashSet<int> _intOverrides;

		public LevelFeatureOverrideList(List<LevelFeatureOverride> overrides)
		{
			_intOverrides = new HashSet<int>();

			for (int i = 0; i < overrides.Count; ++i)
			{
				_intOverrides.Add((int)overrides[i]);
			}
		}

		public bool IsSet(LevelFeatureOverride overrideFlag)
		{
			return _intOverrides.Contains((int)overrideFlag);
		}
	}

	public class LevelModel : IInjectable
	{
		public Signal<GridNodeData> OnRemovedGridNodeSignal = new Signal<GridNodeData>();

		public List<GridNodeData> gridNodeList = new List<GridNodeData>();
		public List<HingeData> hingeDataList = new List<HingeData>();
		public List<PowerUpData> powerUpDataList = new List<PowerUpData>();

		public GameplayStartParameters gameplayParameters;
		public LevelFeatureOverrideList levelFeatureOverrides;

		public DateTime timeStarted;

		public float levelHeight;

		public void RemoveGridNode(GridNodeData gridNodeData)
		{
			// Listeners get the signal after the node has left the list, and also when the node
			// was never in it.
			gridNodeList.Remove(gridNodeData);
			OnRemovedGridNodeSignal.Dispatch(gridNodeData);
		}
	}
}

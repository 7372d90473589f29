/*
 * Drops a list of grid nodes out of the grid and then settles score, balloons, objectives,
 * power-ups and unhinged nodes, all between one begin and one end gameplay state change call.
 * Pixies and clogged turbines met while walking the nodes are gathered and handled only after the
 * walk.
 */
using System.Collections.Generic;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
	public class DropGridNodesCommand : UpdateGridNodesCommand
	{
		[Inject]
		protected GameplayStateModel _gameplayStateModel;

		[Inject]
		protected IBubblesEngine _bubblesEngine;

		[Inject]
		protected GameplayEngines _gameplayEngines;

		[Inject]
		protected CommandFactory _commandFactory;

		public void Execute(List<GridNodeData> gridNodes)
		{
			// An empty list skips the whole sequence, including the begin and end state change
			// calls.
			if (gridNodes.Count > 0) 
			{
				_gameplayNoAllocCommands.BeginGameplayStateChangeCommand.Execute ();
				DisconnectNodes(gridNodes);
				_gameplayNoAllocCommands.UpdateScoreCommand.Execute(gridNodes, ScoreEarningReason.Drop, GridNodesExplosionReason.None);
				_gameplayNoAllocCommands.DestroyConnectedLiftingBalloonsCommand.Execute(gridNodes);
				_gameplayNoAllocCommands.CollectObjectiveCollectiblesCommand.Execute (gridNodes);
				_gameplayNoAllocCommands.ActivatePowerUpsCommand.Execute (gridNodes, UnityEngine.Vector2.zero);
				// This runs after the given nodes are disconnected, so it sees the grid without
				// them.
				_gameplayNoAllocCommands.DropUnhingedGridNodesCommand.Execute (GridNodesExplosionReason.None);
				_gameplayStateModel.isDirty = true;
				_gameplayNoAllocCommands.EndGameplayStateChangeCommand.Execute();
			}
		}

		private void DisconnectNodes(List<GridNodeData> droppingNodes)
		{
			List<TurbineData> cloggedTurbines = new List<TurbineData>();
			List<PixieData> creatingPixies = null;
			for (int i = 0; i < droppingNodes.Count; i++) {
				GridNodeData dropGridNode = droppingNodes [i];
				dropGridNode.isDropped = true;

				DisconnectGridNode(dropGridNode);
				// Only the first non-null of regular, iron or sticky bubble data is dropped,
				// because the checks are exclusive.
				if (dropGridNode.BubbleData != null) {
					BubbleDataHelper.MakeFalling (dropGridNode.BubbleData);
					_bubblesEngine.DropBubble (dropGridNode.BubbleData);
					if(dropGridNode.BubbleData.pixie != null)
					{
						// The pixie list is created only when a dropping bubble carries a pixie,
						// so it stays null otherwise.
						if(creatingPixies == null)
						{
							creatingPixies = new List<PixieData>();
						}
						creatingPixies.Add(dropGridNode.BubbleData.pixie);
					}
				}
				else if (dropGridNode.IronBubbleData != null) {
					_gameplayEngines.ironBubbleEngine.DropIronBubble (dropGridNode.IronBubbleData);
				}
				else if (dropGridNode.StickyBubbleData != null) {
					_gameplayEngines.stickyBubbleEngine.DropStickyBubble (dropGridNode.StickyBubbleData);
				}

				// The turbine engine may be absent, and then no fall notice is sent.
				if (_gameplayEngines.turbineEngine != null)
				{
					_gameplayEngines.turbineEngine.OnTurbineFall(dropGridNode.turbines);
				}
					
				if (dropGridNode.cloggedTurbines.Count != 0) {
					cloggedTurbines.AddRange (dropGridNode.cloggedTurbines);
				}
				if (dropGridNode.flyingBubbleData != null) {
					_gameplayEngines.flyingBubbleEngine.StartFlying (dropGridNode.flyingBubbleData);
					// A flying bubble gets a fixed two-second falling timeout.
					dropGridNode.TimeoutableData.FallingTimeLeft = 2f;
				}
			}

			if(creatingPixies != null)
			{
				for (int i = 0; i < creatingPixies.Count; i++) 
				{
					_commandFactory.Get<ActivatePixieCommand>().ExecuteAsync(creatingPixies[i]);
				}
			}

			// This is called once with every collected clogged turbine, even when the list is
			// empty.
			_gameplayNoAllocCommands.UnclogTurbineCommand.Execute (cloggedTurbines, true);
		}
	}
}

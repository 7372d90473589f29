/*
 * Removes a batch of grid nodes, and everything attached to them, inside one gameplay state
 * change. A first pass detaches each node, destroys its occupant and add-ons, and gathers hinges,
 * pixies, turbines, clogged turbines and shells into lists that are created only when needed.
 * Those lists then go to batch commands in a fixed order. Two later passes collect switching and
 * rotating hinges that still have a connected bubble, and lifting balloons are handled last before
 * the state is marked dirty and the change is closed.
 */
using UnityEngine;
using System.Collections.Generic;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
	public class RemoveGridNodesCommand : UpdateGridNodesCommand
	{
		[Inject] protected GameplayStateModel _gameplayStateModel;
		[Inject] protected GameplayEngines _gameplayEngines;
		[Inject] protected IBubblesEngine _bubblesEngine;
		[Inject] protected IPowerUpsEngine _powerUpsEngine;
		[Inject] protected FireObjectiveModel _fireObjectiveModel;
		[Inject] protected CommandFactory _commandFactory;

		/// <summary>
		/// The effect data supplies the node list, a per-position explosion delay and a fire flag,
		/// which are used only for golems.
		/// </summary>
		public void Execute (ExplodeGridNodesEffectData effectData)
		{
			// This call and EndGameplayStateChangeCommand at the end bracket every removal below.
			_gameplayNoAllocCommands.BeginGameplayStateChangeCommand.Execute ();
			var gridNodes = effectData.gridNodes;
			// Each list stays null until a node needs it, so a batch with no such items allocates
			// nothing and skips the matching command.
			List<HingeData> destroyedHinges = null;
			List<TurbineData> removedTurbines = null;
			List<TurbineData> removedCloggedTurbines = null;
			List<ShelledBubbleData> removedShelledBubbles = null;
			List<SwitchingHingeData> removedSwitchingHinges = null;
			List<RotatingHingeData> removedRotatingHinges = null;
			List<PixieData> removedPixies = null;

			for( int index = 0; index < gridNodes.Count; index++ )
			{
				var gridNode = gridNodes[index];
				// The position is read before the node is disconnected and is used only for the
				// golem explosion delay.
				Vector3 gridNodePosition = _gridNodeEngine.GetGridNodePosition (gridNode);

				//Since the IronBubbleEngine relies on the DisconnectAndRemoveNode Signal we need to call it first.
				DisconnectAndRemoveNode (gridNode); //this removes connected bubbles from GridNode. The bubbles are removed in RemoveBubble()
				// Bubble, iron bubble, objective collectible and sticky bubble are exclusive here:
				// once one is found, the others are not checked. The golem, flying bubble,
				// turbine, shell and anti-gravity checks below run for every node.
				if (gridNode.BubbleData != null)
				{
					// The hinge and pixie are only queued here, and they are read before
					// RemoveBubble marks the bubble destroyed.
					if (gridNode.BubbleData.hinge != null)
					{
						if( destroyedHinges == null )
						{
							destroyedHinges = new List<HingeData> ();
						}

						destroyedHinges.Add (gridNode.BubbleData.hinge);
					}

					if (gridNode.BubbleData.pixie != null)
					{
						if( removedPixies == null )
						{
							removedPixies = new List<PixieData> ();
						}

						removedPixies.Add (gridNode.BubbleData.pixie);
					}

					RemoveBubble (gridNode.BubbleData);
				}
				else if (gridNode.IronBubbleData != null)
				{
					_gameplayEngines.ironBubbleEngine.DestroyIronBubble (gridNode.IronBubbleData);
				}
				else if (gridNode.ObjectiveCollectibleData != null)
				{
					// Each collectible node gets its own new one-element list and its own run of
					// the command.
					_gameplayNoAllocCommands.CollectObjectiveCollectiblesCommand.Execute (new List<GridNodeData> { gridNode });
				}
				else if (gridNode.StickyBubbleData != null)
				{
					_gameplayEngines.stickyBubbleEngine.DestroyStickyBubble (gridNode.StickyBubbleData);
				}

				if (gridNode.golemData != null)
				{
					_gameplayNoAllocCommands.DestroyGolemBubbleCommand.Execute (gridNode.golemData, effectData.GetExplosionDelayForPosition (gridNodePosition), effectData.IsCausedByFire ());
				}

				if (gridNode.flyingBubbleData != null)
				{
					  _gameplayEngines.flyingBubbleEngine.Destroy(gridNode.flyingBubbleData);
					// Cleared so the node no longer points at the destroyed flying bubble.
					gridNode.flyingBubbleData = null;
				}

				// The order is important here, because DestroyHingesCommand depends
				// on the hinge subcommands having destroyed their connected turbines
				// before it is executed!
				if (gridNode.turbines.Count != 0)
				{
					if( removedTurbines == null )
					{
						removedTurbines = new List<TurbineData> ();
					}

					// AddRange copies the node's current turbines into the batch list.
					removedTurbines.AddRange (gridNode.turbines);
				}

				if (gridNode.cloggedTurbines.Count != 0)
				{
					if( removedCloggedTurbines == null )
					{
						removedCloggedTurbines = new List<TurbineData> ();
					}

					removedCloggedTurbines.AddRange (gridNode.cloggedTurbines);
				}

				if (gridNode.shellData != null)
				{
					if (removedShelledBubbles == null)
					{
						removedShelledBubbles = new List<ShelledBubbleData> ();
					}

					removedShelledBubbles.Add (gridNode.shellData);
				}

				if (gridNode.antiGravityData != null)
				{
					_gameplayEngines.AntiGravityAddOnEngine.Destroy (gridNode.antiGravityData);
				}
			}

			// These batch commands run after every node has been processed.
			if (destroyedHinges != null)
			{
				_gameplayNoAllocCommands.DestroyHingesCommand.Execute (destroyedHinges);
			}

			if (removedShelledBubbles != null)
			{
				_gameplayNoAllocCommands.RemoveShelledBubbleCommand.Execute (removedShelledBubbles);
			}

			if (removedTurbines != null)
			{
				_gameplayNoAllocCommands.DestroyTurbinesCommand.Execute (removedTurbines);
			}

			if (removedCloggedTurbines != null)
			{
				_gameplayNoAllocCommands.UnclogTurbineCommand.Execute (removedCloggedTurbines, false);
			}

			if (removedPixies != null)
			{
				for (int index = 0; index < removedPixies.Count; index++)
				{
					// A fresh command from the factory is started for each pixie and is not
					// awaited, so activation may still be running when the state change ends.
					_commandFactory.Get<ActivatePixieCommand> ().ExecuteAsync (removedPixies[index]);
				}
			}

			// This pass runs after the hinge, shell and turbine commands, so only switching hinges
			// whose connectedBubble is still set at that point are collected.
			for( int index = 0; index < gridNodes.Count; index++ )
			{
				GridNodeData gridNode = gridNodes [index];

				// Others may not be handled so far
				if (gridNode.BubbleData != null)
				{
					// Destroy Connected Switching Hinges
					if (gridNode.BubbleData.switchingHinge != null
					    && gridNode.BubbleData.switchingHinge.connectedBubble != null)
					{
						if( removedSwitchingHinges == null )
						{
							removedSwitchingHinges = new List<SwitchingHingeData> ();
						}

						removedSwitchingHinges.Add (gridNode.BubbleData.switchingHinge);
					}
				}
			}

			if (removedSwitchingHinges != null)
			{
				_gameplayNoAllocCommands.DestroySwitchingHingesCommand.Execute (removedSwitchingHinges);
			}

			// Destroy Connected Rotating Hinges
			for( int index = 0; index < gridNodes.Count; index++ )
			{
				// This runs after the switching hinges are destroyed, so it sees their effects on
				// rotating hinges' connected bubbles.
				GridNodeData gridNode = gridNodes [index];
				if (gridNode.BubbleData != null)
				{
					RotatingHingeData rotatingHinge = gridNode.BubbleData.rotatingHinge;
					if (rotatingHinge != null && rotatingHinge.connectedBubble != null)
					{
						if( removedRotatingHinges == null )
						{
							removedRotatingHinges = new List<RotatingHingeData> ();
						}

						removedRotatingHinges.Add (rotatingHinge);
					}
				}
			}

			if (removedRotatingHinges != null)
			{
				_gameplayNoAllocCommands.DestroyRotatingHingesCommand.Execute (removedRotatingHinges);
			}

			// This receives the full original node list, not a filtered subset.
			_gameplayNoAllocCommands.DestroyConnectedLiftingBalloonsCommand.Execute (gridNodes);

			// The model is flagged dirty before the state change is closed.
			_gameplayStateModel.isDirty = true;
			_gameplayNoAllocCommands.EndGameplayStateChangeCommand.Execute ();
		}

		public void Execute (List<GridNodeData> gridNodes)
		{
			// Wraps the list with explosion reason None for callers that have no effect data.
			Execute (new ExplodeGridNodesEffectData (
				gridNodes,
				GridNodesExplosionReason.None ));
		}

		/// <summary>
		/// Cleans up fire effects before removing the bubble, then marks the bubble Destroyed.
		/// </summary>
		private void RemoveBubble (BubbleData bubbleData)
		{
			if (bubbleData.fireBombBurningEffect != null)
			{
				_powerUpsEngine.FireBombSubEngine.RemoveBurningEffectFromBubble (bubbleData.fireBombBurningEffect);
				// Nulled so the same burning effect is not removed again.
				bubbleData.fireBombBurningEffect = null;
			}
			// Fire bookkeeping is touched only when the level has a fire objective engine.
			if (_gameplayEngines.fireObjectiveEngine != null)
			{
				_fireObjectiveModel.bubblesOnFire.Remove (bubbleData);
				_gameplayEngines.fireObjectiveEngine.RemoveFireFromBubble (bubbleData);
			}
			_bubblesEngine.RemoveBubble (bubbleData);
			bubbleData.state = BubbleState.Destroyed;
		}
	}
}

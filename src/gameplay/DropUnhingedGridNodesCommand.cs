/*
 * Drops every grid node that no longer links, through chains of connected nodes, to a node holding
 * a fixed bubble, after first destroying any hinge, switching hinge or rotating hinge whose
 * bubble's node has lost all its connections. Execute brackets the work between the begin and end
 * gameplay-state-change commands. It calls RemoveSolitaryHinges, then flood-fills from a copy of
 * the level's node list in FindGridNodesToDrop. If nodes are found, it queues a Drop entry on the
 * shared GoodShotsEffectsModel, unless the level disables it, and hands the list to
 * DropGridNodesCommand.
 */
using System.Collections.Generic;
using System.Linq;
using fenlevio.gameplay.config;
using UnityEngine;

namespace fenlevio.gameplay {

	public class DropUnhingedGridNodesCommand : BaseNoAllocCommand {

		[Inject]
		protected GameplayNoAllocCommands _gameplayNoAllocCommands;
		[Inject]
		protected LevelModel _levelModel;
		[Inject]
		protected GridNodeHashSetPool _gridNodeHashSetPool;
		[Inject]
		protected GoodShotsEffectsModel _goodShotsEffectsModel;

		[Inject]
		protected SwitchingHingeModel _switchingHingeModel;

		[Inject]
		protected RotatingHingeModel _rotatingHingeModel;

		public void Execute(GridNodesExplosionReason explosionReason = GridNodesExplosionReason.None) {
			_gameplayNoAllocCommands.BeginGameplayStateChangeCommand.Execute();

			// Runs before the drop search, so the search sees the level after the solitary hinges
			// are destroyed.
			RemoveSolitaryHinges(explosionReason);

			// A copy, because FindGridNodesToDrop removes entries from this set as it works, which
			// leaves the level's own list unchanged.
			HashSet<GridNodeData> gridNodesToDropPotentially = new HashSet<GridNodeData>(_levelModel.gridNodeList);

			var gridNodesToDrop = FindGridNodesToDrop(gridNodesToDropPotentially);
			if (gridNodesToDrop.Count > 0) {
				if (!_levelModel.levelFeatureOverrides.IsSet(LevelFeatureOverride.DisableDropAnouncementEffect)) {
					// add visual effects
					var dropGoodShotVo = new GoodShotsEffectsEngine.GoodShotsEffectVO(
						GoodShotsEffectsEngine.GoodShotsEffectType.Drop,
						dropEffectVo: new GoodShotsEffectsEngine.DropEffectVO {
						gridNodes = gridNodesToDrop
					});
					// Only queued here. Its position is already fixed by the GoodShotsEffectVO
					// constructor as the centre of mass of these nodes.
					_goodShotsEffectsModel.goodShotsEffects.Add(dropGoodShotVo);
				}

				// Receives the same list instance that is stored in the queued effect.
				_gameplayNoAllocCommands.DropGridNodesCommand.Execute(gridNodesToDrop);
			}

			_gameplayNoAllocCommands.EndGameplayStateChangeCommand.Execute();
		}

		/// <summary>
		/// Collects hinges, switching hinges and rotating hinges whose connected bubble's node has
		/// no links to other nodes, and destroys each kind with its own command. A kind with no
		/// matches issues no command. Only ordinary hinges add their nodes to the combo list.
		/// </summary>
		private void RemoveSolitaryHinges(GridNodesExplosionReason explosionReason) {
			var hingesToRemove = new List<HingeData>(_levelModel.hingeDataList.Count);
			// Stays null unless a matching hinge is found, which the later null checks allow for.
			List<SwitchingHingeData> switchingHingesToRemove = null;
			List<RotatingHingeData> rotatingHingesToRemove = null;
			var potentialComboNodes = new List<GridNodeData>();

			// destroy loners
			foreach (var hingeData in _levelModel.hingeDataList) {
				if (hingeData.connectedBubble != null) {
					var gridNodeData = hingeData.connectedBubble.GridNodeData;
					if (!gridNodeData.IsConnectedToOtherNodes) {
						hingesToRemove.Add(hingeData);
						potentialComboNodes.Add(gridNodeData);
					}
				}
			}

			if (hingesToRemove.Count > 0) {
				_gameplayNoAllocCommands.DestroyHingesCommand.Execute(hingesToRemove);
			}

			foreach (var switchingHingeData in _switchingHingeModel.switchingHinges) {
				var switchingHingeBubbleData = switchingHingeData.connectedBubble;
				if (switchingHingeData.connectedBubble != null && !switchingHingeBubbleData.GridNodeData.IsConnectedToOtherNodes) {
					if (switchingHingesToRemove == null) switchingHingesToRemove = new List<SwitchingHingeData>();
					switchingHingesToRemove.Add(switchingHingeData);
				}
			}

			if (switchingHingesToRemove != null && switchingHingesToRemove.Count > 0) {
				_gameplayNoAllocCommands.DestroySwitchingHingesCommand.Execute(switchingHingesToRemove);
			}

			foreach (var rotatingHingeData in _rotatingHingeModel.rotatingHinges) {
				var rotatingHingeBubbleData = rotatingHingeData.connectedBubble;
				if (rotatingHingeData.connectedBubble != null && !rotatingHingeBubbleData.GridNodeData.IsConnectedToOtherNodes) {
					if (rotatingHingesToRemove == null) rotatingHingesToRemove = new List<RotatingHingeData>();
					rotatingHingesToRemove.Add(rotatingHingeData);
				}
			}

			if (rotatingHingesToRemove != null && rotatingHingesToRemove.Count > 0) {
				_gameplayNoAllocCommands.DestroyRotatingHingesCommand.Execute(rotatingHingesToRemove);
			}			

			// if removal caused by clearing an obstacle then visual effect (combo +1) at grid node
			if (potentialComboNodes.Count > 0
				&& explosionReason == GridNodesExplosionReason.ObjectiveObstacleCleared) {
				// For example, two solitary ordinary hinges removed after an objective obstacle
				// was cleared pass both of their nodes in one call.
				_gameplayNoAllocCommands.IncrementComboCountEffectCommand.Execute(potentialComboNodes);
			}
		}


		/// <summary>
		/// Find bubbles that needs to be dropped
		/// </summary>
		private List<GridNodeData> FindGridNodesToDrop(HashSet<GridNodeData> gridNodesToDropPotentially) {
			// Repeatedly takes any remaining candidate and flood-fills its connected group into a
			// pooled set. It drops the whole group if none of its bubbles is fixed, then removes
			// every member from the candidates so the group is not filled again. Example: with
			// groups {A,B}, where B is fixed, and {C,D}, where neither is fixed, only C and D are
			// returned.
			ConnectivityFloodFill floodFill = new ConnectivityFloodFill();
			HashSet<GridNodeData> floodFilledGridNodeCollection = _gridNodeHashSetPool.Spawn();
			var nodesToDrop = new List<GridNodeData>(gridNodesToDropPotentially.Count);

			while (gridNodesToDropPotentially.Count > 0) {
				var gridNodeToCheck = gridNodesToDropPotentially.GetElement();

				// Dropped nodes and nodes whose bubble is in the Shot state are discarded without
				// a fill. Because && binds tighter than ||, a null bubble only skips the Shot
				// check.
				bool cantBeDropped = gridNodeToCheck.isDropped || gridNodeToCheck.BubbleData != null && (gridNodeToCheck.BubbleData.state == BubbleState.Shot);

				if (cantBeDropped) {
					gridNodesToDropPotentially.Remove(gridNodeToCheck);
				} else {
					var isConnectedToFixedNode = false;
					floodFill.FillFrom(gridNodeToCheck, floodFilledGridNodeCollection);
					foreach (var gridNodeData in floodFilledGridNodeCollection) {
						BubbleData bubble = gridNodeData.BubbleData;
						if (bubble != null && bubble.IsFixed) {
							isConnectedToFixedNode = true;
							break;
						}
					}

					foreach (var gridNodeData in floodFilledGridNodeCollection) {
						if (!isConnectedToFixedNode) {
							nodesToDrop.Add(gridNodeData);

						}
						// Removes from the candidate set, not the set being enumerated, so
						// connected nodes that were still candidates are not filled again.
						gridNodesToDropPotentially.Remove(gridNodeData);
					}

					floodFilledGridNodeCollection.Clear();
				}
			}

			// Returned to the pool only after the loop, since it is cleared and reused for each
			// group.
			_gridNodeHashSetPool.Despawn(floodFilledGridNodeCollection);

			return nodesToDrop;
		}
	}
}

/*
 * Clears everything at or below a given height. Grid nodes holding a bubble at or below it are
 * exploded in one batch with the room-cleared reason. Then each active mini cannon whose transform
 * is at or below the height is exploded and removed from the model.
 */
using System.Collections.Generic;
using UnityEngine;

namespace fenlevio.gameplay {
    public class ExplodeAllThingsBelowHeightForPigeonHouseCommand : BaseNoAllocCommand {
        [Inject] protected LevelModel _levelModel;

        [Inject] protected GameplayNoAllocCommands _gameplayNoAllocCommands;

        [Inject] protected IGridNodeEngine _gridNodeEngine;

        [Inject] protected MiniCannonModel _miniCannonModel;

        [Inject] protected GameplayEngines _gameplayEngines;

        public void Execute(float height) {
            ClearScreen(height);
        }

        private void ClearScreen(float height) {
            ExplodeBubblesBelowHeight(height);
            ExplodeMiniCannonsBelowHeight(height);
        }

        private void ExplodeBubblesBelowHeight(float height) {
            var nodesToExplode = new List<GridNodeData>();
            foreach (var gridNodeData in _levelModel.gridNodeList) {
                var nodePosition = _gridNodeEngine.GetGridNodePosition(gridNodeData);

                // The comparison is inclusive, so a node exactly at the height is exploded; nodes
                // without a bubble are skipped.
                var bubbleIsInActiveCorners = gridNodeData.BubbleData != null && nodePosition.y <= height;
                if (!bubbleIsInActiveCorners) continue;

                nodesToExplode.Add(gridNodeData);
            }

            // The explode command runs only when at least one node qualifies.
            if (nodesToExplode.Count > 0) {
                _gameplayNoAllocCommands.ExplodeGridNodesCommand.Execute(new ExplodeGridNodesEffectData(nodesToExplode, GridNodesExplosionReason.FireObjectiveRoomCleared));
            }
        }

        private void ExplodeMiniCannonsBelowHeight(float height) {
            var activeMiniCannons = _miniCannonModel.activeMiniCannons;
            // Iterates backwards so that removing the current cannon doesn't shift the indices
            // still to be visited.
            for(int i = activeMiniCannons.Count -1; i >=0; i--) {
                var miniCannonData = activeMiniCannons[i];
                var miniCannonTransform = _gameplayEngines.miniCannonEngine.GetMiniCannonTransform(miniCannonData);
                if(miniCannonTransform.position.y <= height) {
                    _gameplayEngines.miniCannonEngine.ExplodeMiniCannon(miniCannonData);
                    _miniCannonModel.activeMiniCannons.Remove(miniCannonData);
                }
            }
            
        }
    }
}

/*
 * Explodes every grid node holding a bubble whose position lies at or below a given height. It
 * scans the level model's node list, asks the grid node engine for each position, collects the
 * matches and hands them to the explode command in one batch, giving a fire-objective room being
 * cleared as the reason.
 */
using System.Collections.Generic;
using UnityEngine;
using fenlevio.gameplay;

namespace fenlevio.gameplay
{
    public class ExplodeAllBubblesBelowHeightCommand : BaseNoAllocCommand
    {
        [Inject]
        protected LevelModel _levelModel;
        [Inject]
        protected GameplayNoAllocCommands _gameplayNoAllocCommands;
        [Inject]
        protected IGridNodeEngine _gridNodeEngine;

        public void Execute(float height)
        {
            ClearScreen(height);
        }
        
        private void ClearScreen(float height)
        {
            List<GridNodeData> scheduledForExplode = new List<GridNodeData>();
            
            foreach (var gridNodeData in _levelModel.gridNodeList)
            {
                Vector3 pos = _gridNodeEngine.GetGridNodePosition(gridNodeData);
                
                if (gridNodeData.BubbleData != null && pos.y <= height)
                {
                    scheduledForExplode.Add(gridNodeData);
                }
            }

            // With no matches the explode command is not called at all.
            if (scheduledForExplode.Count > 0)
            {
                _gameplayNoAllocCommands.ExplodeGridNodesCommand.Execute(new ExplodeGridNodesEffectData(scheduledForExplode, GridNodesExplosionReason.FireObjectiveRoomCleared));
            }
        }
    }
}

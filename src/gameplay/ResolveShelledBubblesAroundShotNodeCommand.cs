/*
 * Opens every shell found on the grid nodes surrounding a given node; CollisionController calls
 * this for the node a shot bubble snapped into. Each shell is removed in its own single-item
 * batch.
 */
using UnityEngine;
using System.Collections.Generic;

namespace fenlevio.gameplay
{
    public class ResolveShelledBubblesAroundShotNodeCommand : BaseNoAllocCommand
    {
        #region [STATE]
        //--------------------------------------------------------
        [Inject] protected IGridNodeEngine              _gridNodeEngine;
        //--------------------------------------------------------
        [Inject]
        protected GameplayNoAllocCommands               _gameplayNoAllocCommands;
        //
        #endregion [STATE] ..........................................................


        #region [INTERFACE]
        //--------------------------------------------------------
        public void Execute(GridNodeData gridNode)
        {
            List<GridNodeData> nearestNodes = _gridNodeEngine.GetSurroundingNodes(gridNode, true);
            for (int i = 0; i < nearestNodes.Count; i++)
            {
                GridNodeData gridNodeData = nearestNodes[i];
                // Because shells are removed one at a time, three shelled neighbors mean three
                // camera shakes and three open sounds.
                if (gridNodeData.shellData != null)   {
                    _gameplayNoAllocCommands.RemoveShelledBubbleCommand.Execute(new List<ShelledBubbleData>() { gridNodeData.shellData });
                }
            }
        }

        #endregion [INTERFACE] ..........................................................
    }
}

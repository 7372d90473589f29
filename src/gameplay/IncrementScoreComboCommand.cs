/*
 * Advances the combo after a group of grid nodes explodes. An empty list is ignored. Otherwise the
 * ScoreModel combo index and the combo-count effect command are each gated by their own
 * explosion-reason check, so either, both or neither may run.
 */
using System.Collections.Generic;
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public class IncrementScoreComboCommand : BaseNoAllocCommand
    {
        [Inject]
        protected ScoreModel _scoreModel;
        [Inject]
        protected GameplayNoAllocCommands _gameplayNoAllocCommands;
        
        public void Execute(List<GridNodeData> explodedGridNodes, GridNodesExplosionReason explosionReason, bool hasInitiatorPosition, Vector2 initiatorPosition)
        {
            if (explodedGridNodes.Count > 0)
            {
                if (GridNodesExplosionReasonHelper.IsValidReasonForComboIndexIncrement(explosionReason))
                {
                    _scoreModel.IncrementComboIndex();
                }

                // This check also receives the exploded nodes, not just the reason, and the
                // initiator position and its flag are forwarded unchanged to the effect command.
                if (GridNodesExplosionReasonHelper.IsValidReasonForComboCountIncrement(explodedGridNodes, explosionReason))
                {
                    _gameplayNoAllocCommands.IncrementComboCountEffectCommand.Execute(explodedGridNodes, hasInitiatorPosition, initiatorPosition);
                }
            }
        }
    }
}

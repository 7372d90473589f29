/*
 * Counts down the falling timer of each item in the gameplay state's fallingTimeoutables list on
 * every update tick. When an item's timer runs out, its grid node is exploded. The subscription to
 * the update signal lasts from post-construction until deconstruction.
 */
using System.Collections.Generic;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public class TimeoutableController : BaseCommandController
    {
        [Inject] protected IUpdateEngine _updateEngine;
        [Inject] protected GameplayNoAllocCommands _gameplayNoAllocCommands;
        [Inject] protected GameplayStateModel _gameplayStateModel;

        /// <summary>
        /// A reused buffer, so each tick collects its batch of expiring nodes without allocating a
        /// new list.
        /// </summary>
        readonly List<GridNodeData> _explodingGridNodes = new List<GridNodeData>();

        protected override void OnPostConstruct()
        {
            _updateEngine.UpdateSignal.AddListener(HandleUpdate);
        }

        protected override void OnDeconstruct()
        {
            _updateEngine.UpdateSignal.RemoveListener(HandleUpdate);
        }

        void HandleUpdate(float dt)
        {
            _explodingGridNodes.Clear();

            List<ITimeoutable> fallingTimeoutables = _gameplayStateModel.fallingTimeoutables;
            for (int index = fallingTimeoutables.Count - 1; index >= 0; index--)
            {
                ITimeoutable timeoutable = fallingTimeoutables[index];
                // Example: with 0.2 left and a dt of 0.5, the value drops to -0.3, so the item
                // stops falling and its node joins this tick's batch.
                timeoutable.FallingTimeLeft -= dt;
                if (timeoutable.FallingTimeLeft <= 0f)
                {
                    timeoutable.IsFalling = false;
                    _explodingGridNodes.Add(timeoutable.GridNodeData);
                }
            }

            // All nodes that expire in a tick are exploded in a single command call with reason
            // FallingBubbleExpired; ticks with none make no call.
            if (_explodingGridNodes.Count > 0)
            {
                _gameplayNoAllocCommands.ExplodeGridNodesCommand.Execute(
                    new ExplodeGridNodesEffectData(_explodingGridNodes, GridNodesExplosionReason.FallingBubbleExpired));
            }
        }
    }
}

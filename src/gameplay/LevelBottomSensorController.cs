/*
 * Turns the bottom sensor's grid-node, bubble and shard signals into gameplay commands and
 * fall-through calls on the bubble engines. Listeners are added in OnPostConstruct and removed in
 * OnDeconstruct, so the handlers only run between those two calls. A connected grid node is
 * dropped together with its bubble. An unconnected node lets its iron or sticky bubble fall. A
 * bubble or shard that reaches the sensor starts its collection.
 */
using System.Collections.Generic;
using Alsanor.Signals;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public class LevelBottomSensorController : BaseController
    {
        [Inject]
        protected GameplayNoAllocCommands _gameplayNoAllocCommands;
        
        [Inject]
        protected ILevelBottomSensorEngine _levelBottomSensorEngine;
        
        [Inject]
        protected IBubblesEngine _bubblesEngine;
        
        [Inject]
        protected GameplayEngines _gameplayEngines;
        
        [Inject]
        protected FeatureFlags _featureFlags;

        protected override void OnPostConstruct()
        {
            _levelBottomSensorEngine.GridNodeTriggerSignal.AddListener(HandleGridNodeTrigger);
            _levelBottomSensorEngine.BubbleCollectionTriggerSignal.AddListener(HandleBubbleCollectionTrigger);
            _levelBottomSensorEngine.ShardCollectionTriggerSignal.AddListener(HandleShardCollectionTrigger);
        }

        protected override void OnDeconstruct()
        {
            _levelBottomSensorEngine.GridNodeTriggerSignal.RemoveListener(HandleGridNodeTrigger);
            _levelBottomSensorEngine.BubbleCollectionTriggerSignal.RemoveListener(HandleBubbleCollectionTrigger);
            _levelBottomSensorEngine.ShardCollectionTriggerSignal.RemoveListener(HandleShardCollectionTrigger);
        }

        /// <summary>
        /// The three branches are exclusive and checked in order. An unconnected node whose iron
        /// bubble has already been forced to fall, and which has no sticky bubble, causes nothing.
        /// </summary>
        private void HandleGridNodeTrigger(GridNodeData gridNode)
        {
            if (gridNode.IsConnectedToOtherNodes)
            {
                // The drop command takes a list, so the single node is wrapped in a new
                // one-element list.
                _gameplayNoAllocCommands.DropGridNodesCommand.Execute(new List<GridNodeData> { gridNode });

                if (gridNode.BubbleData != null)
                {
                    _bubblesEngine.MakeBubbleFallThrough(gridNode.BubbleData);

                    // The flying bubble is handled only when the node also had a regular bubble.
                    // Clearing the reference afterwards keeps a later trigger on this node from
                    // destroying it a second time.
                    if (gridNode.flyingBubbleData != null)
                    {
                        _gameplayEngines.flyingBubbleEngine.Destroy(gridNode.flyingBubbleData);
                        gridNode.flyingBubbleData = null;
                    }
                }
            }
            else if (gridNode.IronBubbleData != null && !gridNode.IronBubbleData.isForcedToFall)
            {
                _gameplayEngines.ironBubbleEngine.MakeIronBubbleFallThrough(gridNode.IronBubbleData);
                // The flag is set after the fall starts, so a repeated trigger on the same node
                // skips this branch and goes on to the sticky check.
                gridNode.IronBubbleData.isForcedToFall = true;
            }
            else if (gridNode.StickyBubbleData != null)
            {
                _gameplayEngines.stickyBubbleEngine.MakeStickyBubbleFallThrough(gridNode.StickyBubbleData);
            }
        }

        private void HandleBubbleCollectionTrigger(BubbleData data)
        {
            // Floating bubbles and firework bubbles are ignored. For every other bubble,
            // collection starts first and then its grid node is removed.
            if (data.state != BubbleState.FLOATING && !data.isFireworkBubble)
            {
                _gameplayNoAllocCommands.StartBubbleCollectionCommand.Execute(data);
                // The node is read from the bubble before removal, and it is wrapped in a
                // one-element list for the command.
                _gameplayNoAllocCommands.RemoveGridNodesCommand.Execute(new List<GridNodeData> { data.GridNodeData });
            }
        }

        private void HandleShardCollectionTrigger(ShardData data)
        {
            // Shards have no filter: every shard trigger starts collection.
            _gameplayNoAllocCommands.StartShardCollectionCommand.Execute(data);
        }
    }
}

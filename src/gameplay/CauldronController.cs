/*
 * Listens to the injected cauldrons engine's collection signals and, for each collected bubble,
 * iron bubble or sticky bubble, removes that piece's grid node through the shared command set. A
 * normal bubble in the NEGBUBBLE state also plays a sound before its node is removed. Listeners
 * are added in OnPostConstruct and removed in OnDeconstruct using the same method groups.
 */
using System.Collections.Generic;
using Alsanor.Signals;

namespace fenlevio.gameplay
{
    public class CauldronController : fenlevio.foundation.BaseController
    {
        [Inject]
        protected GameplayNoAllocCommands _gameplayNoAllocCommands;

        [Inject]
        protected ICauldronsEngine _cauldronsEngine;

        [Inject]
        protected FeatureFlags _featureFlags;

        protected override void OnPostConstruct()
        {
            // Handlers are passed as method groups, and OnDeconstruct passes the same methods, so
            // each RemoveListener matches the AddListener made here.
            _cauldronsEngine.BubbleCollectedSignal.AddListener(HandleCauldronCollectedBubble);
            _cauldronsEngine.IronBubbleCollectedSignal.AddListener(HandleCauldronCollectedIronBubble);
            _cauldronsEngine.StickyBubbleCollectedSignal.AddListener(HandleCauldronCollectedStickyBubbble);
        }

        protected override void OnDeconstruct()
        {
            _cauldronsEngine.BubbleCollectedSignal.RemoveListener(HandleCauldronCollectedBubble);
            _cauldronsEngine.IronBubbleCollectedSignal.RemoveListener(HandleCauldronCollectedIronBubble);
            _cauldronsEngine.StickyBubbleCollectedSignal.RemoveListener(HandleCauldronCollectedStickyBubbble);
        }

        private void HandleCauldronCollectedBubble(BubbleData bubble)
        {
            // Only NEGBUBBLE bubbles get this sound; the node removal below runs for every state,
            // after the sound command.
            if (bubble.state == BubbleState.NEGBUBBLE)
            {
                _gameplayNoAllocCommands.PlaySoundCommand.Execute(Sounds.Gameplay.BUBBLE_EXPLOSION_USELESS, true);
            }

            // A new one-element list is built on each call, holding only this bubble's node.
            _gameplayNoAllocCommands.RemoveGridNodesCommand.Execute(new List<GridNodeData>() { bubble.GridNodeData });
        }

        private void HandleCauldronCollectedIronBubble(IronBubbleData ironBubble)
        {
            // Iron and sticky bubbles skip any state check and only have their single node
            // removed.
            _gameplayNoAllocCommands.RemoveGridNodesCommand.Execute(new List<GridNodeData>() { ironBubble.GridNodeData });
        }

        private void HandleCauldronCollectedStickyBubbble(StickyBubbleData stickyBubble)
        {
            _gameplayNoAllocCommands.RemoveGridNodesCommand.Execute(new List<GridNodeData>() { stickyBubble.GridNodeData });
        }
    }
}

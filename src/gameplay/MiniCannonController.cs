/*
 * Drives mini cannon gameplay: it removes unshot cannons that reach the level bottom, loads empty
 * cannons from grid nodes they touch, and shoots loaded cannons once. Bottom-sensor events are
 * heard from construction, while the mini-cannon engine's collision signals are subscribed only
 * after gameplay engines finish loading, and both are released on deconstruction.
 */
using System.Collections.Generic;
using fenlevio.foundation;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay
{
    public class MiniCannonController : BaseCommandController
    {
        [Inject]
        protected GameplaySignals _gameplaySignals;
        [Inject]
        protected GameplayEngines _gameplayEngines;
        [Inject]
        protected GameplayNoAllocCommands _gameplayNoAllocCommands;
        [Inject]
        protected ILevelBottomSensorEngine _levelBottomSensorEngine;
        [Inject]
        protected IBubblesEngine _bubblesEngine;
        [Inject]
        protected MiniCannonModel _miniCannonModel;

        protected override void OnPostConstruct()
        {
            // The engine's own signals are not bound here; HandleGameplayEnginesLoaded binds them
            // once the engines exist.
            _gameplaySignals.gameplayEnginesLoadedSignal.AddListener(HandleGameplayEnginesLoaded);
            _levelBottomSensorEngine.MiniCannonTriggerSignal.AddListener(HandleMiniCannonReachedBottom);
        }

        protected override void OnDeconstruct()
        {
            _levelBottomSensorEngine.MiniCannonTriggerSignal.RemoveListener(HandleMiniCannonReachedBottom);
            if (_gameplayEngines.miniCannonEngine != null)
            {
                _gameplayEngines.miniCannonEngine.MiniCannonGridNodeCollisionSignal.RemoveListener(HandleMiniCannonGridNodeCollision);
                _gameplayEngines.miniCannonEngine.MiniCannonCollisionSignal.RemoveListener(HandleMiniCannonActivation);
            }
        }

        private void HandleGameplayEnginesLoaded()
        {
            // Unsubscribes at once so the engine listeners are added a single time even if the
            // loaded signal fires again.
            _gameplaySignals.gameplayEnginesLoadedSignal.RemoveListener(HandleGameplayEnginesLoaded);
            if (_gameplayEngines.miniCannonEngine != null)
            {
                _gameplayEngines.miniCannonEngine.MiniCannonGridNodeCollisionSignal.AddListener(HandleMiniCannonGridNodeCollision);
                _gameplayEngines.miniCannonEngine.MiniCannonCollisionSignal.AddListener(HandleMiniCannonActivation);
            }
        }

        private void HandleMiniCannonReachedBottom(MiniCannonData miniCannonData)
        {
            // Shot cannons are skipped here; only unshot ones leave the active list and play the
            // remove animation.
            if (!miniCannonData.hasBeenShot)
            {
                _miniCannonModel.activeMiniCannons.Remove(miniCannonData);
                _gameplayEngines.miniCannonEngine.StartRemoveMiniCannonRoutine(miniCannonData);
            }
        }

        private void HandleMiniCannonGridNodeCollision(MiniCannonData miniCannonData, GridNodeData gridNodeData)
        {
            // A collision counts only for a dropped node or one holding a Ready bubble; anything
            // else is ignored entirely.
            if (gridNodeData.isDropped || ((gridNodeData.BubbleData != null) && (gridNodeData.BubbleData.state == BubbleState.Ready)))
            {
                // Only an empty cannon takes a load; a cannon already loaded goes straight to the
                // shoot check.
                if (miniCannonData.type == MiniCannonConfig.BubbleLoadType.None)
                {
                    if (gridNodeData.BubbleData != null)
                    {
                        // Load type follows the node: a Black bubble gives Black, another bubble
                        // gives Colored with its color, then sticky, then iron; other nodes only
                        // log a warning and leave the cannon empty.
                        if (gridNodeData.BubbleData.color == BubbleColor.Black)
                        {
                            miniCannonData.type = MiniCannonConfig.BubbleLoadType.Black;
                        }
                        else
                        {
                            miniCannonData.type = MiniCannonConfig.BubbleLoadType.Colored;
                        }
                        miniCannonData.color = gridNodeData.BubbleData.color;
                    }
                    else if (gridNodeData.StickyBubbleData != null)
                    {
                        miniCannonData.type = MiniCannonConfig.BubbleLoadType.Sticky;
                    }
                    else if (gridNodeData.IronBubbleData != null)
                    {
                        miniCannonData.type = MiniCannonConfig.BubbleLoadType.Iron;
                    }
                    else
                    {
                        SBDebug.LogWarning("Unsupported grid node type");
                    }
                    // The node is removed from the grid only after a successful load, so an
                    // unsupported node stays in place.
                    if (miniCannonData.type != MiniCannonConfig.BubbleLoadType.None)
                    {
                        _gameplayEngines.miniCannonEngine.LoadMiniCannon(miniCannonData);
                        _gameplayNoAllocCommands.RemoveGridNodesCommand.Execute(new List<GridNodeData> {gridNodeData});
                    }
                }
                // Runs in both branches, so an empty cannon that just loaded is fired by the same
                // collision.
                ShootMiniCannonIfLoaded(miniCannonData);
            }
        }

        private void HandleMiniCannonActivation(MiniCannonData miniCannonData)
        {
            ShootMiniCannonIfLoaded(miniCannonData);
        }

        private void ShootMiniCannonIfLoaded(MiniCannonData miniCannonData)
        {
            // hasBeenShot is set right after the shoot command starts, without awaiting it, so
            // further collisions or activations cannot fire the cannon again.
            if (miniCannonData.type != MiniCannonConfig.BubbleLoadType.None && !miniCannonData.hasBeenShot)
            {
                _commandFactory.Get<ShootMiniCannonCommand>().ExecuteAsync(miniCannonData);
                miniCannonData.hasBeenShot = true;
            }
        }
    }
}

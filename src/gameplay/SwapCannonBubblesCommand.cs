/*
 * Swaps the current and next cannon bubbles when both exist, then tries to make the cannon colors
 * useful.
 */
using UnityEngine;
using fenlevio.application;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay
{
    public class SwapCannonBubblesCommand : BaseNoAllocCommand
    {
        [Inject]
        protected CannonModel _cannonModel;
        [Inject]
        protected ICannonEngine _cannonEngine;
        [Inject]
        protected LevelModel _levelModel;
        [Inject]
        protected GameplayNoAllocCommands _gameplayNoAllocCommands;

        public void Execute()
        {
            // Don't allow swapping in certain levels
            if (_levelModel.levelFeatureOverrides.IsSet(LevelFeatureOverride.DisableSwapBubbles))
            {
                // Returning here also skips the useful-colors attempt below.
                return;
            }

            if (_cannonModel.CurrentBubble != null && _cannonModel.NextBubble != null)
            {
                // The model is swapped first so the engine receives the bubbles in their new
                // order.
                _cannonModel.SwapIfPossible();
                _cannonEngine.Swap(_cannonModel.CurrentBubble, _cannonModel.NextBubble);

                var soundData = new PlaySoundCommand.Data().ConfigureAsSFX(Sounds.Gameplay.CANNON_SWAP, Random.Range(0.5f, 1f), 1f, Sounds.Gameplay.CANNON_SWAP_VARIATIONS);
                _gameplayNoAllocCommands.PlaySoundCommand.Execute(soundData);
            }

            // Runs even when no swap happened because a bubble was missing.
            _gameplayNoAllocCommands.TryMakeCannonBubblesUsefulCommand.Execute();
        }
    }
}

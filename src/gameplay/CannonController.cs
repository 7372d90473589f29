/*
 * Connects the cannon engine, input, per-frame update and gameplay state signals to the gameplay
 * commands and the cannon engine. Listeners are added in OnPostConstruct and removed in
 * OnDeconstruct, so every handler must appear in both lists or a subscription is left behind.
 * Drag, tap and frame updates are passed straight to the cannon engine, while shot and swap
 * requests run no-alloc commands. On gameplay state changes it may ask for the cannon bubbles'
 * colors to be made useful, throttled by a timestamp in CannonModel that ShootBubbleCommand also
 * writes.
 */
using UnityEngine;
using fenlevio.application;
using fenlevio.city;
using fenlevio.foundation;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay
{
    public class CannonController : BaseCommandController
    {
        [Inject]
        protected GameplayNoAllocCommands _gameplayNoAllocCommands;

        [Inject]
        protected ICannonEngine _cannonEngine;
        [Inject]
        protected IGameplayInputEngine _gameplayInputEngine;
        [Inject]
        protected IUpdateEngine _updateEngine;
        [Inject]
        protected GameplayTutorialsModel _gameplayTutorialModel;

        [Inject]
        protected LevelModel _levelModel;
        [Inject]
        protected FeatureFlags _featureFlags;
        [Inject]
        protected GameplaySignals _gameplaySignals;
        [Inject]
        protected CannonModel _cannonModel;
        [Inject]
        protected LevelScrollModel _levelScrollModel;

        protected override void OnPostConstruct()
        {
            _cannonEngine.RequestShootBubble.AddListener(HandleShotBubble);
            _cannonEngine.RequestSwapBubbles.AddListener(HandleSwapBubbles);
            _gameplayInputEngine.DragSignal.AddListener(HandleDrag);
            _gameplayInputEngine.TapSignal.AddListener(HandleTap);
            _cannonEngine.ShotAimSignal.AddListener(HandleShotAimSignal);
            _updateEngine.UpdateSignal.AddListener(HandleUpdate);
            _gameplaySignals.gameplayStateChangedSignal.AddListener(HandleGameplayStateChanged);
        }

        protected override void OnDeconstruct()
        {
            _cannonEngine.RequestShootBubble.RemoveListener(HandleShotBubble);
            _cannonEngine.RequestSwapBubbles.RemoveListener(HandleSwapBubbles);
            _gameplayInputEngine.DragSignal.RemoveListener(HandleDrag);
            _gameplayInputEngine.TapSignal.RemoveListener(HandleTap);
            _updateEngine.UpdateSignal.RemoveListener(HandleUpdate);
            _cannonEngine.ShotAimSignal.RemoveListener(HandleShotAimSignal);
            _gameplaySignals.gameplayStateChangedSignal.RemoveListener(HandleGameplayStateChanged);
        }

        /// <summary>
        /// The shot and the shot-score update run between the begin and end state-change commands;
        /// the score command receives only the firework flag, not the whole shot data.
        /// </summary>
        void HandleShotBubble(CannonEngine.ShootBubbleVO shootBubbleVO)
        {
            _gameplayNoAllocCommands.BeginGameplayStateChangeCommand.Execute();
            _gameplayNoAllocCommands.ShootBubbleCommand.Execute(shootBubbleVO);
            _gameplayNoAllocCommands.UpdateScoreOnShotCommand.Execute(shootBubbleVO.isFireworkBubble);
            _gameplayNoAllocCommands.EndGameplayStateChangeCommand.Execute();
        }

        void HandleSwapBubbles()
        {
            _gameplayNoAllocCommands.SwapCannonBubblesCommand.Execute();
        }

        void HandleDrag(Vector2 position, GameplayInputEngine.DragInputState state)
        {
            _cannonEngine.HandleDragInput(position, state);
        }

        void HandleTap(Vector2 position)
        {
            _cannonEngine.HandleTapInput(position);
        }

        void HandleUpdate(float dt)
        {
            _cannonEngine.HandleUpdate(dt);
        }

        /// <summary>
        /// Counting happens only while the level sets the light aim tutorial override: an aimed
        /// shot resets the consecutive unaimed counter and each unaimed shot adds one, so three
        /// misses then a hit gives 1, 2, 3, then 0.
        /// </summary>
        private void HandleShotAimSignal(bool aimed)
        {
            if (_levelModel.levelFeatureOverrides.IsSet(LevelFeatureOverride.AllowLightAimHereTutorial))
            {
                if (aimed)
                {
                    _gameplayTutorialModel.consecutiveUnAimedShotAmount = 0;
                }
                else
                {
                    _gameplayTutorialModel.consecutiveUnAimedShotAmount++;
                }
            }
        }

        private void HandleGameplayStateChanged()
        {
            const float minTimeBetweenChanges = 2.0f;

            // Auto color change is skipped while the level scroll is moving and within two seconds
            // of the last change; with the last change at 10.0, a state change at 11.5 gives 1.5
            // and is skipped, while one at 12.1 gives 2.1 and runs. The timestamp advances only
            // when the command reports success, so a failed attempt can be retried on the next
            // state change.
            if (_featureFlags.autoMakeColorsUseful && _levelScrollModel.state != LevelScrollState.Moving)
            {
                float currentTime = Time.unscaledTime;
                float timeSinceLastBubbleColorChange = currentTime - _cannonModel.lastAutoColorChangeTime;
                if (timeSinceLastBubbleColorChange > minTimeBetweenChanges && _gameplayNoAllocCommands.TryMakeCannonBubblesUsefulCommand.Execute())
                {
                    _cannonModel.lastAutoColorChangeTime = currentTime;
                }
            }
        }
    }
}

/*
 * Turns the loaded cannon bubble into a flying or falling grid bubble and updates shot
 * bookkeeping, UI, audio and funnel tracking for one shot. CreateShotBubble builds the bubble
 * data, which is added to the level's grid node list before the bubbles engine spawns it. The
 * current cannon bubble is flagged isShot so LoadCannonCommand drops it from the queue. Afterwards
 * the first three shots on specific tier 1 paths report funnel steps.
 */
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using fenlevio.application;
using fenlevio.city;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public class ShootBubbleCommand : BaseNoAllocCommand
    {
        [Inject]
        protected CommandFactory _commandFactory;

        [Inject]
        protected LevelModel _levelModel;
        [Inject]
        protected CannonModel _cannonModel;
        [Inject]
        protected GameplayStateModel _gameplayStateModel;
        [Inject]
        protected ObjectivesModel _objectivesModel;

        [Inject]
        protected IBubblesEngine _bubblesEngine;
        [Inject]
        protected ICannonEngine _cannonEngine;

        [Inject]
        protected GameplayNoAllocCommands _gameplayNoAllocCommands;

        [Inject]
        protected FeatureFlags _featureFlags;
        [Inject]
        protected ConfigService _configService;
        [Inject]
        protected GameplayUISignals _gameplayUISignals;

        /// <summary>
        /// Health given only to a normal shot bubble; firework bubbles fall instead and get no
        /// health set here.
        /// </summary>
        private const int INITIAL_SHOT_HEALTH = 30;
        /// <summary>
        /// Range in seconds for a firework bubble's random fall timer.
        /// </summary>
        private const float MIN_FALLING_TIME_LEFT = 0.5f;
        private const float MAX_FALLING_TIME_LEFT = 1.5f;

        /** map of shots to a map of path (which is expected to be a tier path) and funnel step */
        private static readonly Dictionary<int, Dictionary<string, FunnelStep>> FUNNEL_STEPS =
        new Dictionary<int, Dictionary<string, FunnelStep>>
        {
            {
                1, new Dictionary<string, FunnelStep>(System.StringComparer.Ordinal)
                {
                    {"001-001-001",FunnelStep.level1_first_shot}
                    ,{"001-001-002",FunnelStep.level2_first_shot}
                }    
            },
            {
                2, new Dictionary<string, FunnelStep>(System.StringComparer.Ordinal)
                {
                    {"001-001-001",FunnelStep.level1_second_shot}
                    ,{"001-001-002",FunnelStep.level2_second_shot}
                }
            },
            {
                3, new Dictionary<string, FunnelStep>(System.StringComparer.Ordinal)
                {
                    {"001-001-001",FunnelStep.level1_third_shot}
                    ,{"001-001-002",FunnelStep.level2_third_shot}
                }
            }
        };

        public void Execute(CannonEngine.ShootBubbleVO shootBubbleVO)
        {
            // Captured before anything changes, so the same instance is both copied into the new
            // bubble and removed from the cannon view.
            var loadedBubble = _cannonModel.CurrentBubble;
            var shotBubbleData = CreateShotBubble(shootBubbleVO, loadedBubble);
            _levelModel.gridNodeList.Add(shotBubbleData.GridNodeData);

            _cannonModel.CurrentBubble.isShot = true;
            // shotsLeft and shotsFired move together; shotsFired is the number TrackFunnel looks
            // up after this shot.
            _cannonModel.shotsLeft--;
            _cannonModel.shotsFired++;

            if (shootBubbleVO.isFireworkBubble)
            {
                // In CI builds with infinite shots, a firework shot gets its shot back, leaving
                // shotsLeft unchanged overall.
                CI_AddShotIfInfiniteShots();
            }

            _bubblesEngine.SpawnAndShootBubble(shotBubbleData, shootBubbleVO.angle, shootBubbleVO.startPosition);
            _cannonEngine.RemoveCurrentBubble(loadedBubble);

            if (!_objectivesModel.IsComplete)
            {
                // Boost buttons pulse only while shots remain, from 1 up to the configured
                // maximum; at 0 shots they do not.
                if (_featureFlags.highlightBoostButtons && _cannonModel.shotsLeft > 0 && _cannonModel.shotsLeft <= _configService.GetConfig<GeneralConfig>().highlightBoostButtonsMaxShots)
                {
                    _gameplayUISignals.toUI.triggerPulsatingBoostButtons.Dispatch();
                }

                _cannonEngine.SetCharacterShootingAnimation(true);
            }

            _cannonEngine.SetShotsLeftDisplay(_cannonModel.shotsLeft);
            _gameplayStateModel.isDirty = true;

            var soundData = new PlaySoundCommand.Data().ConfigureAsSFX(Sounds.Gameplay.CANNON_SHOT, UnityEngine.Random.Range(1.1f, 1.3f), 1f, Sounds.Gameplay.CANNON_SHOT_VARIATIONS);
            _gameplayNoAllocCommands.PlaySoundCommand.Execute(soundData);

            // Backdating by exactly the two-second throttle lets CannonController's auto color
            // change run on any later frame; within this frame unscaledTime is unchanged, 2.0 is
            // not greater than 2.0, and it is still skipped.
            _cannonModel.lastAutoColorChangeTime = Time.unscaledTime - 2.0f;

            TrackFunnel();
        }

        static BubbleData CreateShotBubble(CannonEngine.ShootBubbleVO shootBubbleVO
            , CannonBubbleData loadedBubble)
        {
            var bubbleData = new BubbleData
            {
                color = loadedBubble.color
            };

            // Firework bubbles start falling with a random 0.5 to 1.5 second timer and a dropped
            // grid node; normal ones start in the shot state.
            if (shootBubbleVO.isFireworkBubble)
            {
                bubbleData.isFireworkBubble = true;
                bubbleData.state = BubbleState.Falling;
                bubbleData.IsFalling = true;
                bubbleData.FallingTimeLeft = UnityEngine.Random.Range(MIN_FALLING_TIME_LEFT, MAX_FALLING_TIME_LEFT);
                bubbleData.GridNodeData.isDropped = true;
            }
            else
            {
                bubbleData.state = BubbleState.Shot;
                bubbleData.shotHealth = INITIAL_SHOT_HEALTH;
            }

            bubbleData.predictedBouncesCounter = shootBubbleVO.predictedBouncesCount;

            return bubbleData;
        }

        /// <summary>
        /// Calls to this method take effect only in builds that define SPIRIT_BUBBLES_CI.
        /// </summary>
        [Conditional("SPIRIT_BUBBLES_CI")]
        void CI_AddShotIfInfiniteShots()
        {
            if (DebugOptions.Instance.infiniteShots)
            {
                _cannonModel.shotsLeft += 1;
            }
        }

        void TrackFunnel()
        {
            TierPath shotTierPath = _levelModel.gameplayParameters.tierPath;
            int shotsFired = _cannonModel.shotsFired;
            // Only tier 1 shots numbered 1 to 3 are looked up, and the node path must match a key
            // exactly under ordinal comparison: shot 2 on path 001-001-002 reports
            // level2_second_shot, while shot 4 reports nothing.
            if (shotTierPath.IsValid() && shotTierPath.tier == 1 && FUNNEL_STEPS.ContainsKey(shotsFired))
            {
                Dictionary<string, FunnelStep> pathShotFunnelStepMap = FUNNEL_STEPS[shotsFired];
                string expectedTierPath = shotTierPath.nodePath.ToString();
                if (pathShotFunnelStepMap.ContainsKey(expectedTierPath))
                {
                    FunnelStep funnelStep = pathShotFunnelStepMap[expectedTierPath];
                    _commandFactory.Get<TrackFunnelCommand>().Execute(funnelStep);
                }
            }
        }
    }
}

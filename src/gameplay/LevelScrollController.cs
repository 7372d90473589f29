/*
 * Drives automatic level scrolling through a small state machine held in LevelScrollModel. Each
 * update checks pigeon houses, runs the handler for the current state, then copies the screen and
 * culling tops into the model. Sensor signals saying something still sits in the scroll trigger
 * reset an idle timer and move a NotTriggered or Moving scroll into Triggered, which decelerates.
 * After enough quiet time it falls back to NotTriggered and then starts Moving again. Every
 * subscription made in OnPostConstruct is removed in OnDeconstruct, and the two lists must stay in
 * step.
 */
using fenlevio.foundation;
using fenlevio.gameplay.config;
using UnityEngine;
using UnityEngine.Assertions;

namespace fenlevio.gameplay
{
    public class LevelScrollController : BaseController
    {
        [Inject] protected LevelScrollModel _levelScrollModel;
        [Inject] protected ObjectivesModel _objectivesModel;
        [Inject] protected FireObjectiveModel _fireObjectiveModel;
        [Inject] protected GameplayStateModel _gameplayStateModel;
        [Inject] protected PigeonHouseModel _pigeonHouseModel;

        [Inject] protected ILevelScrollEngine _levelScrollEngine;
        [Inject] protected IUpdateEngine _updateEngine;
        [Inject] protected GameplayEngines _gameplayEngines;

        [Inject] protected GameplayNoAllocCommands _gameplayNoAllocCommands;

        /// <summary>
        /// Total seconds without trigger contact before scrolling starts again, counted across both
        /// Triggered and NotTriggered.
        /// </summary>
        private const float TIME_IDLE_BEFORE_SCROLLING = 1.0f;
        /// <summary>
        /// Seconds without trigger contact before Triggered falls back to NotTriggered.
        /// </summary>
        private const float NOT_TRIGGERED_TIME_THRESHOLD = 0.3f;

        protected override void OnPostConstruct()
        {
            _updateEngine.UpdateSignal.AddListener(HandleUpdate);
            _levelScrollEngine.LevelScrollSensors.GridNodeSignal.AddListener(HandleGridNodeStaysInTrigger);
            _levelScrollEngine.LevelScrollSensors.StorySignal.AddListener(HandleStorySignal);
            _levelScrollEngine.LevelScrollSensors.PigeonHouseSignal.AddListener(HandlePigeonHouseSignal);
            _levelScrollEngine.LevelScrollSensors.DelimiterSignal.AddListener(HandleDelimiterSignal);
            _levelScrollEngine.LevelScrollSensors.ObjectiveBalloonSignal.AddListener(HandleObjectiveBalloonSignal);
            _levelScrollEngine.LevelScrollSensors.FlammableSignal.AddListener(HandleFlammableStaysInTrigger);
            _levelScrollEngine.ReachedLevelTopSignal.AddListener(HandleLevelScrollReachedLevelTop);
            _levelScrollEngine.StoppedScrollingSignal.AddListener(HandleLevelStoppedScrolling);
        }

        protected override void OnDeconstruct()
        {
            _updateEngine.UpdateSignal.RemoveListener(HandleUpdate);
            _levelScrollEngine.LevelScrollSensors.GridNodeSignal.RemoveListener(HandleGridNodeStaysInTrigger);
            _levelScrollEngine.LevelScrollSensors.StorySignal.RemoveListener(HandleStorySignal);
            _levelScrollEngine.LevelScrollSensors.PigeonHouseSignal.RemoveListener(HandlePigeonHouseSignal);
            _levelScrollEngine.LevelScrollSensors.DelimiterSignal.RemoveListener(HandleDelimiterSignal);
            _levelScrollEngine.LevelScrollSensors.ObjectiveBalloonSignal.RemoveListener(HandleObjectiveBalloonSignal);
            _levelScrollEngine.LevelScrollSensors.FlammableSignal.RemoveListener(HandleFlammableStaysInTrigger);
            _levelScrollEngine.ReachedLevelTopSignal.RemoveListener(HandleLevelScrollReachedLevelTop);
            _levelScrollEngine.StoppedScrollingSignal.RemoveListener(HandleLevelStoppedScrolling);
        }

        private void HandleUpdate(float dt)
        {
            // Pigeon houses are checked first, so a contact they report already affects this
            // frame's state handling.
            CheckForPigeonHouses();
            switch (_levelScrollModel.state)
            {
                case LevelScrollState.NotTriggered:
                    HandleNotTriggered(dt);
                    break;
                case LevelScrollState.Triggered:
                    HandleTriggered(dt);
                    break;
                case LevelScrollState.Moving:
                    HandleMoving(dt);
                    break;
                // These two states are inert here: neither this update nor the trigger handlers
                // ever leave them.
                case LevelScrollState.WaitingForOverviewToFinish:
                    break;
                case LevelScrollState.ReachedCeiling:
                    break;
                default:
                    break;
            }

            // Cached after the state handler may have moved the camera, so the model holds this
            // frame's final positions.
            _levelScrollModel.currentScreenTopY = _levelScrollEngine.GetCurrentScreenTopY();
            _levelScrollModel.currentCullingTopY = _levelScrollEngine.GetCurrentCullingTopY();
        }

        private void HandleNotTriggered(float dt)
        {
            // The timer is not reset on entering this state, so it keeps counting from the
            // Triggered phase. With contact ending at t=0, Triggered is left after about 0.3 s,
            // and Moving starts once 1.0 s has passed in total.
            _levelScrollModel.notTriggeredTime += dt;
            // While scrolling is blocked the state stays NotTriggered but the timer keeps growing,
            // so movement starts on the first unblocked frame.
            if (_levelScrollModel.notTriggeredTime > TIME_IDLE_BEFORE_SCROLLING && !_levelScrollModel.isScrollingBlocked)
            {
                _levelScrollModel.state = LevelScrollState.Moving;
                // Moves in the same frame as the switch, so the first step is not skipped.
                _levelScrollEngine.Move(dt);
            }
        }

        private void HandleTriggered(float dt)
        {
            _levelScrollModel.notTriggeredTime += dt;
            // While scrolling is blocked the state stays Triggered and keeps decelerating,
            // whatever the timer says.
            if (_levelScrollModel.notTriggeredTime > NOT_TRIGGERED_TIME_THRESHOLD && !_levelScrollModel.isScrollingBlocked)
            {
                _levelScrollModel.state = LevelScrollState.NotTriggered;
            }
            else
            {
                _levelScrollEngine.StopWithDeceleration(dt);
            }
        }

        private void HandleMoving(float dt)
        {
            _levelScrollEngine.Move(dt);
        }

        private void HandleGridNodeStaysInTrigger(GridNodeData gridNode)
        {
            // Outside balloon levels, grid nodes hold the scroll unless they sit on a black
            // bubble. They must also be connected to other nodes or attached to a fixed bubble, so
            // loose nodes do not count.
            var isNotBalloonLevel = _objectivesModel.objectiveType != ObjectiveType.Balloon;
            var bubbleAttachedTo = gridNode.BubbleData;

            var attachedToFixedBubble = bubbleAttachedTo != null && bubbleAttachedTo.IsFixed;
            var attachedToBlackBubble = bubbleAttachedTo != null && bubbleAttachedTo.color == BubbleColor.Black;
            if (isNotBalloonLevel && !attachedToBlackBubble)
            {
                if (gridNode.IsConnectedToOtherNodes || attachedToFixedBubble)
                    HandleAnythingStaysInTrigger();
            }
        }

        private void HandleObjectiveBalloonSignal()
        {
            // Balloon levels use the objective balloon as the contact, in place of the grid nodes
            // ignored above.
            if (_objectivesModel.objectiveType == ObjectiveType.Balloon)
                HandleAnythingStaysInTrigger();
        }

        private void HandleDelimiterSignal()
        {
            // Delimiters count as contact only in fire objective levels.
            if (_objectivesModel.objectiveType == ObjectiveType.Fire)
                HandleAnythingStaysInTrigger();
        }

        private void HandleAnythingStaysInTrigger()
        {
            // The timer is reset in every state, so leaving Triggered always waits the full
            // threshold after the last contact.
            _levelScrollModel.notTriggeredTime = 0;

            if (_levelScrollModel.state == LevelScrollState.NotTriggered ||
                _levelScrollModel.state == LevelScrollState.Moving)
            {
                // While blocked, the state is left unchanged and only the timer reset takes
                // effect.
                if (!_levelScrollModel.isScrollingBlocked)
                {
                    _levelScrollModel.state = LevelScrollState.Triggered;
                }
            }
        }

        private void HandlePigeonHouseSignal()
        {
            HandleAnythingStaysInTrigger();
        }

        private void HandleStorySignal()
        {
            HandleAnythingStaysInTrigger();
        }

        private void HandleFlammableStaysInTrigger(FireObjectiveFlammableData data)
        {
            // An unlit flammable always holds the scroll; a lit one holds it only if the fire
            // model marks it as the scroll-blocking fire.
            if (!data.isLit || _fireObjectiveModel.scrollBlockingLitFire == data)
            {
                HandleAnythingStaysInTrigger();
            }
        }

        private void HandleLevelScrollReachedLevelTop()
        {
            // While scrolling is blocked, reaching the top is ignored and the state is left as it
            // is.
            if (!_levelScrollModel.isScrollingBlocked)
            {
                _levelScrollModel.state = LevelScrollState.ReachedCeiling;
                _levelScrollEngine.Stop();
            }
        }

        private void HandleLevelStoppedScrolling()
        {
            // Sets the dirty flag and fires the ScrollComplete logic triggers between the begin
            // and end state-change commands, in that order.
            _gameplayNoAllocCommands.BeginGameplayStateChangeCommand.Execute();
            _gameplayStateModel.isDirty = true;
            _gameplayNoAllocCommands.FireLogicTriggerBlocksCommand.Execute(LogicTriggerType.ScrollComplete);
            _gameplayNoAllocCommands.EndGameplayStateChangeCommand.Execute();
        }

        private void CheckForPigeonHouses()
        {
            var lowestPigeonHouse = _pigeonHouseModel.LowestPigeonHouse;
            if (lowestPigeonHouse != null)
            {
                // Counts as contact once the screen top passes the lowest house's y plus its
                // camera offset. For example, a house at y 10 with offset 2 holds the scroll while
                // the top is above 12.
                if (_levelScrollEngine.GetCurrentScreenTopY() > _gameplayEngines.pigeonHouseEngine.GetHousePosition(lowestPigeonHouse).y + lowestPigeonHouse.cameraScrollOffset)
                {
                    HandleAnythingStaysInTrigger();
                }
            }
        }
    }
}

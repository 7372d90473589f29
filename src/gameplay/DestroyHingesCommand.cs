/*
 * Destroys one hinge or a batch of hinges, then runs the follow-up gameplay steps once per call.
 * Each Execute wraps its work between the begin and end gameplay-state-change commands. In
 * between, each hinge is counted if golden, unlinked from its bubble or bouncer, removed from the
 * level model and handed to the engine for its type. After the loop, the state is flagged dirty,
 * the golden-hinge objective is advanced by the batch count, and nodes left without a hinge are
 * dropped.
 */
using System.Collections.Generic;
using UnityEngine;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay
{
    public class DestroyHingesCommand : BaseNoAllocCommand
    {
        [Inject]
        protected GameplayNoAllocCommands _gameplayNoAllocCommands;

        [Inject]
        protected LevelModel _levelModel;

        [Inject]
        protected IHingesEngine _hingesEngine;

        [Inject]
        protected GameplayEngines _gameplayEngines;

        [Inject]
        protected GameplayStateModel _gameplayStateModel;

        [Inject]
        protected GameplayUISignals _gameplayUISignals;


        /// <summary>
        /// An empty list returns at once, so no begin or end state change and no node drop runs;
        /// the single-hinge overload below has no such guard.
        /// </summary>
        public void Execute(List<HingeData> hinges)
        {
            if (hinges.Count > 0)
            {
                // This counter is passed by ref through every DestroyHinge call, so the objective
                // and sound fire once per batch: three golden hinges in one list give a single
                // update of 3.
                var goldenHingeDestroyedCount = 0;
                Prepare();

                foreach (var hinge in hinges)
                {
                    DestroyHinge(hinge, ref goldenHingeDestroyedCount);
                }

                Complete(goldenHingeDestroyedCount);
            }
        }

        public void Execute(HingeData hinge)
        {
            var goldenHingeDestroyedCount = 0;
            Prepare();

            DestroyHinge(hinge, ref goldenHingeDestroyedCount);

            Complete(goldenHingeDestroyedCount);
        }

        private void DestroyHinge(HingeData hingeData, ref int goldenHingeDestroyedCount)
        {
            // The fly-icon effect runs before the engine destroys the hinge, while that engine can
            // still report the hinge's position.
            if (hingeData.isGolden)
            {
                goldenHingeDestroyedCount += 1;
                PlayGoldenHingeEffect(hingeData);
            }

            _levelModel.hingeDataList.Remove(hingeData);
            // Only one link is cleared: when a bubble is attached, a bouncer link on the same
            // hinge is left as is. Both sides of the link are nulled so neither object still
            // refers to the other.
            if (hingeData.connectedBubble != null)
            {
                var bubbleData = hingeData.connectedBubble;
                bubbleData.hinge = null;
                hingeData.connectedBubble = null;
            }
            else if (hingeData.connectedBouncer != null)
            {
                var bouncerData = hingeData.connectedBouncer;
                bouncerData.hinge = null;
                hingeData.connectedBouncer = null;
            }

            // Helicopter and sliding hinges have their own engines; every other type goes to the
            // general hinge engine.
            switch (hingeData.hingeType)
            {
                case HingeType.Helicopter:
                    _gameplayEngines.helicopterHingesEngine.Destroy(hingeData);
                    break;
                case HingeType.Sliding:
                    _gameplayEngines.slidingHingeEngine.Destroy(hingeData);
                    break;
                default:
                    _hingesEngine.Destroy(hingeData);
                    break;
            }
        }

        private void PlayGoldenHingeEffect(HingeData hingeData)
        {
            Vector2 hingePosition = GetHingePosition(hingeData);
            _gameplayUISignals.toUI.playFlyObjectiveIconAnimation.Dispatch(hingePosition);
        }

        private Vector2 GetHingePosition(HingeData hingeData)
        {
            // This uses the same type-to-engine routing as DestroyHinge, so a hinge's position
            // comes from the engine that also destroys it.
            switch (hingeData.hingeType)
            {
                case HingeType.Helicopter:
                    return _gameplayEngines.helicopterHingesEngine.GetHingePosition(hingeData);
                case HingeType.Sliding:
                    return _gameplayEngines.slidingHingeEngine.GetHingePosition(hingeData);
                default:
                    return _hingesEngine.GetHingePosition(hingeData);
            }
        }

        private void Prepare()
        {
            _gameplayNoAllocCommands.BeginGameplayStateChangeCommand.Execute();
        }

        private void Complete(int goldenHingeDestroyedCount)
        {
            _gameplayStateModel.isDirty = true;

            if (goldenHingeDestroyedCount > 0)
            {
                UpdateGoldenHingeObjective(goldenHingeDestroyedCount);
            }

            // The drop runs only after every hinge in the call is detached, so nodes freed by
            // several hinges are handled in one pass. The end command then closes the bracket
            // opened in Prepare.
            _gameplayNoAllocCommands.DropUnhingedGridNodesCommand.Execute(GridNodesExplosionReason.None);

            _gameplayNoAllocCommands.EndGameplayStateChangeCommand.Execute();
        }

        private void UpdateGoldenHingeObjective(int goldenHingeDestroyedCount)
        {
            // The whole count goes to the GoldenHinges objective in one call, and the
            // key-collected sound plays once however many golden hinges were in the batch.
            _gameplayNoAllocCommands.UpdateObjectiveCommand.Execute(ObjectiveType.GoldenHinges, goldenHingeDestroyedCount);
            _gameplayNoAllocCommands.PlaySoundCommand.Execute(Sounds.Gameplay.KEY_COLLECTED, true);
        }
    }
}

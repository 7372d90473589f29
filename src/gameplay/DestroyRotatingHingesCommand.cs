/*
 * Removes a batch of rotating hinges inside one gameplay state change, so the objective update and
 * the drop of unsupported nodes see all removals together. Golden hinges start a fly-to-objective
 * UI animation from their position and are counted, so the objective update and collect sound
 * happen once per batch rather than once per hinge.
 */
namespace fenlevio.gameplay {
    using System.Collections.Generic;

    public class DestroyRotatingHingesCommand : GameplayNoAllocCommands {
        [Inject] protected GameplayEngines _gameplayEngines;
        [Inject] protected RotatingHingeModel _rotatingHingeModel;
        [Inject] protected GameplayUISignals _gameplayUISignals;
        [Inject] protected GameplayNoAllocCommands _gameplayNoAllocCommands;
        [Inject] protected GameplayStateModel _gameplayStateModel;

        public void Execute(List<RotatingHingeData> hinges) {
            _gameplayNoAllocCommands.BeginGameplayStateChangeCommand.Execute();
            int collectedGoldenHinges = 0;

            for (int i = 0; i < hinges.Count; ++i) {
                var hinge = hinges[i];

                if (hinge.isGolden) {
                    var position = _gameplayEngines.rotatingHingeEngine.GetHingePosition(hinge);
                    _gameplayUISignals.toUI.playFlyObjectiveIconAnimation.Dispatch(position);
                    ++collectedGoldenHinges;
                }

                // Both links between hinge and bubble are cleared and the state is flagged dirty
                // before the engine destroys the hinge and the model forgets it.
                hinge.connectedBubble.rotatingHinge = null;
                hinge.connectedBubble = null;
                _gameplayStateModel.isDirty = true;
                _gameplayEngines.rotatingHingeEngine.Destroy(hinge);
                _rotatingHingeModel.rotatingHinges.Remove(hinge);
            }

            // A batch with no golden hinge skips the objective update and the sound.
            if (collectedGoldenHinges > 0) {
                _gameplayNoAllocCommands.UpdateObjectiveCommand.Execute(config.ObjectiveType.GoldenHinges, collectedGoldenHinges);
                _gameplayNoAllocCommands.PlaySoundCommand.Execute(fenlevio.Sounds.Gameplay.KEY_COLLECTED, true);
            }

            // Runs only after every hinge in the batch is unlinked, so the drop check sees the
            // grid without any of them.
            _gameplayNoAllocCommands.DropUnhingedGridNodesCommand.Execute(GridNodesExplosionReason.None);
            _gameplayNoAllocCommands.EndGameplayStateChangeCommand.Execute();
        }
    }
}

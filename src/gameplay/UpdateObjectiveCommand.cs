/*
 * Adds progress to the active objective, then refreshes the objective UI and dispatches the
 * objective-changed signal.
 */
using UnityEngine;

using fenlevio.gameplay.config;

namespace fenlevio.gameplay
{
    public class UpdateObjectiveCommand : BaseNoAllocCommand
    {
        [Inject] protected ObjectivesModel _objectivesModel;
        [Inject] protected GameplaySignals _gameplaySignals;
        [Inject] protected GameplayNoAllocCommands _gameplayNoAllocCommands;

        public UpdateObjectiveCommand() {}

        public void Execute(ObjectiveType type, int delta)
        {
            // A type other than the active objective throws a UnityException before anything
            // changes.
            if (type != _objectivesModel.objectiveType)
                throw new UnityException("Trying to update current objective with a wrong update type: " + type);

            // A negative delta becomes 0, so progress never decreases through this command.
            if (delta < 0)
                delta = 0;

            int progress = _objectivesModel.progress + delta;

            // Only Balloon progress is clamped to [0, goal]. For example, with goal 10, progress 9
            // and delta 3, the result is 10. Other objective types can exceed their goal.
            if (_objectivesModel.objectiveType == ObjectiveType.Balloon)
                progress = Mathf.Clamp(progress, 0, _objectivesModel.goal);

            _objectivesModel.progress = progress;
            _gameplayNoAllocCommands.UpdateObjectiveUICommand.Execute();

            _gameplaySignals.objectiveStateChangedSignal.Dispatch();
        }
    }
}

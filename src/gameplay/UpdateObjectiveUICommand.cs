/*
 * Sends the UI a new value object holding the active objective's type, current progress and goal,
 * all read from the objectives model at the moment of the call.
 */
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public class UpdateObjectiveUICommand : BaseNoAllocCommand
    {
        [Inject] protected ObjectivesModel _objectivesModel;
        [Inject] protected GameplayUISignals _gameplayUISignals;

        public UpdateObjectiveUICommand() {}

        public void Execute()
        {
            _gameplayUISignals.toUI.updateObjectiveProgress.Dispatch(new GameplayUISignals.ToUI.UpdateObjectiveProgressVO()
            {
                objectiveType = _objectivesModel.objectiveType,
                progress = _objectivesModel.progress,
                goal = _objectivesModel.goal
            });
        }
    }
}

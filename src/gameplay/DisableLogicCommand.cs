/*
 * Disables every line in the logic model, so later Trigger calls on those lines return without
 * dispatching.
 */
namespace fenlevio.gameplay
{
    public class DisableLogicCommand : BaseNoAllocCommand
    {
        [Inject]
        protected LogicModel _logicModel;

        public void Execute()
        {
            for (int i = 0; i < _logicModel.logicLines.Count; i++)
            {
                LogicLine line = _logicModel.logicLines[i];
                line.Disable();
            }
        }
    }
}

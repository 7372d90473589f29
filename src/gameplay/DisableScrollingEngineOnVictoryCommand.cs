/*
 * Stops level scrolling on victory by setting the model's blocked flag and then stopping the
 * scroll engine.
 */
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public class DisableScrollingEngineOnVictoryCommand : BaseNoAllocCommand
    {
        [Inject]
        protected ILevelScrollEngine _levelScrollEngine;

        [Inject]
        protected LevelScrollModel _levelScrollModel;

        public void Execute()
        {
            _levelScrollModel.isScrollingBlocked = true;
            _levelScrollEngine.Stop();
        }
    }
}

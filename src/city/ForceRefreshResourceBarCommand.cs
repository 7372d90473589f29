/*
 * Command that makes the resource bar engine refresh its displayed amount labels immediately.
 */
using fenlevio.foundation;
using fenlevio.application;

namespace fenlevio.city
{
    public class ForceRefreshResourceBarCommand : BaseCommand
    {
        [Inject]
        protected AuxEnginesHolder _auxScenesHolder;

        public void Execute()
        {
            _auxScenesHolder.resourceBarEngine.ForceRefreshDisplayAmountLabels();
        }
    }
}

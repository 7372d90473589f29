/*
 * Freezes the displayed amount labels of the resource bar engine held by the auxiliary engines
 * holder.
 */
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
    public class FreezeResourceBarLabelsCommand : BaseCommand
    {
        [Inject]
        protected AuxEnginesHolder _auxScenesHolder;

        public void Execute()
        {
            _auxScenesHolder.resourceBarEngine.FreezeDisplayAmountLabels();
        }
    }
}

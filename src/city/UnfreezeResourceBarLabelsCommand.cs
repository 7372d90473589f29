/*
 * Tells the resource bar engine held in AuxEnginesHolder to unfreeze its displayed amount labels.
 */
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
	public class UnfreezeResourceBarLabelsCommand : BaseCommand
	{
		[Inject]
		protected AuxEnginesHolder _auxScenesHolder;

		public void Execute()
		{
			_auxScenesHolder.resourceBarEngine.UnfreezeDisplayAmountLabels();
		}
	}
}

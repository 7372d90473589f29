/*
 * Adds a fixed amount to the piggy bank total with no upper cap;
 * CapPiggyBankRewardToThresholdTransaction clamps it.
 */
namespace fenlevio.application
{
	public class AddPiggyBankRewardTransaction : BaseProgressTransaction
	{
		private readonly int _amount;

		public AddPiggyBankRewardTransaction( int amount )
		{
			_amount = amount;
		}

		public override void Execute( UserProgress progress )
		{
			var piggyBankProgress = progress.piggyBankProgress;

			piggyBankProgress.piggyBankAmount += _amount;
		}
	}
}

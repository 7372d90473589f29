/*
 * Clamps the piggy bank amount down to a maximum and keeps the last seen amount from exceeding it.
 * Example: threshold 500, amount 620 and last seen 600 become 500 and 500.
 */
namespace fenlevio.application
{
	public class CapPiggyBankRewardToThresholdTransaction : BaseProgressTransaction
	{
		private readonly int _threshold;

		public CapPiggyBankRewardToThresholdTransaction( int maxThreshold )
		{
			_threshold = maxThreshold;
		}

		public override void Execute( UserProgress progress )
		{
			PiggyBankProgress piggyBankProgress = progress.piggyBankProgress;

			if ( piggyBankProgress.piggyBankAmount > _threshold )
			{
				piggyBankProgress.piggyBankAmount = _threshold;
			}

			if ( piggyBankProgress.lastSeenPiggyBankAmount > piggyBankProgress.piggyBankAmount )
			{
				piggyBankProgress.lastSeenPiggyBankAmount = piggyBankProgress.piggyBankAmount;
			}
		}
	}
}

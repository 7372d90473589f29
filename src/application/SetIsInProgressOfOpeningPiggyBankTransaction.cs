/*
 * Records whether a piggy bank opening is in progress and, if it is, the amount bought for it.
 */
namespace fenlevio.application
{
    public class SetIsInProgressOfOpeningPiggyBankTransaction : BaseProgressTransaction
    {
        private readonly bool _isInProgress;
        private readonly int _boughtAmount;

        public SetIsInProgressOfOpeningPiggyBankTransaction(bool isInProgress, int boughtAmount = 0)
        {
            _isInProgress = isInProgress;
            _boughtAmount = boughtAmount;
        }

        public override void Execute(UserProgress progress)
        {
            var piggyBankProgress = progress.piggyBankProgress;

            piggyBankProgress.isInProgressOfOpeningPiggyBank = _isInProgress;

            // The bought amount is kept only while an opening is in progress. Passing false stores
            // 0 whatever amount was given, e.g. (false, 50) leaves 0.
            piggyBankProgress.boughtAmountOfPiggyBankOpeningInProgress =
                _isInProgress
                    ? _boughtAmount
                    : 0;
        }
    }
}

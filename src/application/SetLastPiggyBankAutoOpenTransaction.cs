/*
 * Sets the piggy bank's last automatic opening time to a given value, instead of reading the clock
 * as RegisterPiggyBankAutoOpenTransaction does.
 */
using System;

namespace fenlevio.application
{
    public class SetLastPiggyBankAutoOpenTransaction : BaseProgressTransaction
    {
        private readonly DateTime _timeOfLastAutoOpen;

        public SetLastPiggyBankAutoOpenTransaction(DateTime timeOfLastAutoOpen)
        {
            _timeOfLastAutoOpen = timeOfLastAutoOpen;
        }

        public override void Execute(UserProgress progress)
        {
            var piggyBankProgress = progress.piggyBankProgress;

            piggyBankProgress.timeOfLastAutoOpen = _timeOfLastAutoOpen;
        }
    }
}

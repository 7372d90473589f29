/*
 * On each non-firework shot, ends the current combo and moves the chain on. The chain grows if the
 * previous shot caused chain-continuing explosions and resets otherwise, and the flag is then
 * cleared for the new shot. Firework shots leave all of this state untouched.
 */
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public class UpdateScoreOnShotCommand : BaseNoAllocCommand
    {
        [Inject]
        protected ScoreModel _scoreModel;

        public void Execute(bool isFirework)
        {
            if (!isFirework)
            {
                _scoreModel.ResetCombo();
                IncrementOrResetChain();
                ResetExplosionsHistory();
            }
        }

        private void IncrementOrResetChain()
        {
            if (_scoreModel.didLastShotCauseExplosions)
            {
                _scoreModel.IncrementChain();
            }
            else
            {
                _scoreModel.ResetChain();
            }
        }
        
        private void ResetExplosionsHistory()
        {
            _scoreModel.didLastShotCauseExplosions = false;
        }
    }
}

/*
 * Visits every bouncer in the model and counts one return attempt for each spiked bouncer that is
 * on screen for the current scroll position. Each run therefore moves every visible spiked bouncer
 * one step toward returning to bouncer state.
 */
using fenlevio.foundation;

namespace fenlevio.gameplay {
    public class UpdateSpikedBouncerStateCommand : BaseNoAllocCommand {
        [Inject] protected SpikedBouncerModel _spikedBouncerModel;

        [Inject] protected GameplayEngines _gameplayEngines;

        [Inject] protected ILevelScrollEngine _levelScrollEngine;

        public void Execute() {
            for(int i = 0; i < _spikedBouncerModel.spikedBouncersData.Count; i++) {
                SpikedBouncerData data = _spikedBouncerModel.spikedBouncersData[i];
                // Bouncers in bouncer state and spiked bouncers still above the screen are
                // skipped, so their counters do not advance.
                if(data.state == config.SpikedBouncerState.Spiked) {
                    if(_gameplayEngines.SpikedBouncersEngine.IsObjectOnScreen(data, _levelScrollEngine.GetCurrentScreenTopY())) {
                        _gameplayEngines.SpikedBouncersEngine.TryReturnToBouncer(data);
                    }
                }
            }
        }
    }
}

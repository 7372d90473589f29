/*
 * Turns each spiked bouncer config into a runtime data object, asks the engine to spawn its object
 * at the configured position, and adds the data to the shared model so later commands can walk
 * over every bouncer.
 */
using System.Collections.Generic;
using fenlevio.foundation;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay {
    public class BuildSpikedBouncersCommand : BaseCommand {
        [Inject] protected GameplayEngines _gameplayEngines;
        [Inject] protected SpikedBouncerModel _spikedBouncerModel;

        public BuildSpikedBouncersCommand() { }

        public void Execute(IEnumerable<SpikedBouncerConfig> spikedBouncers) {
            foreach(SpikedBouncerConfig spikedBouncerConfig in spikedBouncers) {
                // Only size and state go into the data; the position is handed straight to the
                // engine and is not kept here.
                SpikedBouncerData spikedBouncerData = new SpikedBouncerData {size = spikedBouncerConfig.size, state = spikedBouncerConfig.state};
                _gameplayEngines.SpikedBouncersEngine.CreateSpikedBouncer(spikedBouncerData, spikedBouncerConfig.transform.pos.ToVector3());
                _spikedBouncerModel.spikedBouncersData.Add(spikedBouncerData);
            }
        }
    }
}

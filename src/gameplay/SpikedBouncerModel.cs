/*
 * Shared list of live spiked bouncers: the build command fills it and the controller removes
 * entries when they reach the bottom.
 */
using System.Collections.Generic;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay {
    public class SpikedBouncerModel : IInjectable {
        public List<SpikedBouncerData> spikedBouncersData = new List<SpikedBouncerData>();

        public SpikedBouncerModel() {}
    }
}

/*
 * Tracks how many power-ups have been used.
 */
using Alsanor.Signals;

namespace fenlevio.gameplay
{
    using gameplay.config;

    
    public class PowerUpsModel : IInjectable
    {
        public int numberOfUsedPowerUps;
    }
}

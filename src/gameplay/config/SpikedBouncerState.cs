/*
 * The two modes a spiked bouncer switches between.
 */
namespace fenlevio.gameplay.config
{
    public enum SpikedBouncerState
    {
        Spiked,
        Bouncer
    }
}

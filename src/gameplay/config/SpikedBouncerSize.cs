/*
 * The three size categories a spiked bouncer can take.
 */
namespace fenlevio.gameplay.config
{
    public enum SpikedBouncerSize
    {
        Small,
        Medium,
        Large
    }
}

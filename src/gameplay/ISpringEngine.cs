/*
 * Spring engine: the segmented connection engine for spring behaviours, configs and data.
 */
namespace fenlevio.gameplay
{
    using config;

    public interface ISpringEngine : ISegmentedConnectionEngine<SpringBehaviour, SpringConfig, SpringData>
    {
    }
}

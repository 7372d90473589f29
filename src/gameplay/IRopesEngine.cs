/*
 * Rope engine: the segmented connection engine for rope behaviours, configs and data.
 */
namespace fenlevio.gameplay
{
    using config;

    public interface IRopesEngine : ISegmentedConnectionEngine<RopeBehaviour, RopeConfig, RopeData>
    {
    }
}

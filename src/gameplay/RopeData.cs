/*
 * Rope-specific connection data type with no members beyond the generic segmented connection data.
 */
namespace fenlevio.gameplay {
    public class RopeData : SegmentedConnectionData<RopeBehaviour, RopeData> { }
}

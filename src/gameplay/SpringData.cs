/*
 * Spring-specific type that closes the generic segmented connection data over SpringBehaviour and
 * itself.
 */
namespace fenlevio.gameplay
{
    public class SpringData : SegmentedConnectionData<SpringBehaviour, SpringData>
    {
    }
}

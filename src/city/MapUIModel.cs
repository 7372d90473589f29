/*
 * Injectable model holding a single public flag, IsUsingMapUI, for other code to read and set.
 */
namespace fenlevio.city
{
    public class MapUIModel : IInjectable
    {
        public bool IsUsingMapUI;
    }
}

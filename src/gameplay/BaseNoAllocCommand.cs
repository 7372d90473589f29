/*
 * Abstract base with only a protected constructor, so only subclasses instantiate it.
 */
namespace fenlevio.gameplay
{
    public abstract class BaseNoAllocCommand
    {
        protected BaseNoAllocCommand()
        {
        }
    }
}

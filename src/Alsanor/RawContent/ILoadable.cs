namespace Alsanor.RawContent
{
    /// <summary>
    /// Marks a class the asset loader can fill: its [DeferredValues] and [DeferredLoad] members are
    /// resolved from the asset group's manifest.
    /// </summary>
    public interface ILoadable
    {
    }
}

/*
 * Implemented by objects that expose a GridNodeData through a read-only property.
 */
namespace fenlevio.gameplay
{
    public interface IGridNodeData
    {
        GridNodeData GridNodeData { get; }
    }
}

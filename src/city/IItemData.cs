/*
 * Item data contract that exposes a string Id.
 */
namespace fenlevio.city
{
    public interface IItemData
    {
        string Id { get; }
    }
}

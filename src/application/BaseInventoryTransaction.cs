/*
 * Base for commands that each apply one change to a UserInventory through Execute.
 */
namespace fenlevio.application
{
    public abstract class BaseInventoryTransaction
    {
        public abstract void Execute(UserInventory inventory);
    }
}
